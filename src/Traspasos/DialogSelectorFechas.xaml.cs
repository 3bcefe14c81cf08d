/*
 * Asks for a date range and a warehouse, and exposes them to the caller once the dialog is
 * accepted. Both dates start at the current time. The warehouse comes from a nested selector
 * dialog; the choice is kept in Almacen and its key is shown in the text box.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Model.Entities;
using Sylania.Multialmacen;

namespace Sylania.Traspasos
{
    /// <summary>
    /// Interaction logic for DialogSelectorFechas.xaml
    /// </summary>
    public partial class DialogSelectorFechas : Window
    {
        /// <summary>
        /// Reads the picker's value directly, so it throws if the picker is empty. A value is only
        /// guaranteed once the dialog has returned true.
        /// </summary>
        public DateTime From { get { return dpFrom.SelectedDate.Value; } }

        public DateTime To { get { return dpTo.SelectedDate.Value; } }

        public ALMACENES Almacen { get; set; }

        public DialogSelectorFechas()
        {
            InitializeComponent();
            dpFrom.SelectedDate = dpTo.SelectedDate = DateTime.Now;
        }

        /// <summary>
        /// The dialog closes with true only after a warehouse has been picked and both dates are
        /// set.
        /// </summary>
        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            if (Almacen == null)
            {
                MessageBox.Show("Seleccione un almacen para continuar");
            }
            else if (!dpFrom.SelectedDate.HasValue || !dpTo.SelectedDate.HasValue)
            {
                MessageBox.Show("Seleccione las fechas para continuar");
            }
            else
            {
                // Setting DialogResult closes the dialog; in the two failing branches the dialog
                // stays open for another try.
                this.DialogResult = true;
            }

                
        }

        private void btnSelectorAlmacen_Click(object sender, RoutedEventArgs e)
        {

            DialogSelectedMultialmacen dsm = new DialogSelectedMultialmacen(false);
            dsm.Owner = Window.GetWindow(this);

            if (dsm.ShowDialog() == true)
            {

                ALMACENES almSel = dsm.AlmacenSeleccionado;

                this.Almacen = almSel;
                txtAlmacen.Text = almSel.CVE_ALM.ToString();

            }

        }
    }
}

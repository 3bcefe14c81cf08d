/*
 * Dialog that lists the values from getSucursales and returns the user's picks in
 * SucursalesSeleccionadas, which the caller reads after the dialog closes. Accept copies the
 * selected values into that list, and Cancel leaves it empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Controller.FaseII;

namespace Sylania.Sucursales
{
    /// <summary>
    /// Interaction logic for DialogSelectedSucursal.xaml
    /// </summary>
    public partial class DialogSelectedSucursal : Window
    {
        SucursalController controller;
        public DialogSelectedSucursal()
        {
            InitializeComponent();
            this.Loaded += DialogSelectedSucursal_Loaded;
        }

        private void DialogSelectedSucursal_Loaded(object sender, RoutedEventArgs e)
        {
            // Reset on each load, so the dialog starts with no picks.
            SucursalesSeleccionadas = new List<String>();
            if (controller == null)
            {
                controller = SucursalController.getInstance();
            }

            // Each value is wrapped in an anonymous object with a Numero property, which the
            // accept handler reads back through dynamic.
            lbSelectorSucursal.ItemsSource = controller.getSucursales()
                .Select(s => new { Numero = s })
                .ToList();
        }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            if (lbSelectorSucursal.SelectedItem != null)
            {
                System.Collections.IList selectedItems = lbSelectorSucursal.SelectedItems;
                foreach (dynamic item in selectedItems)
                {
                    var value = item.Numero;
                    SucursalesSeleccionadas.Add(value);

                }
                // DialogResult is set only when the thread is modal, because setting it on a
                // window opened with Show throws InvalidOperationException. Setting it also closes
                // the dialog.
                if (System.Windows.Interop.ComponentDispatcher.IsThreadModal)
                {
                    this.DialogResult = true;
                }
            }else
            {
                MessageBox.Show("Seleccione un elemento para continuar", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            // Cancel discards any picks, so the caller gets an empty list.
            SucursalesSeleccionadas = new List<String>();
            if (System.Windows.Interop.ComponentDispatcher.IsThreadModal)
            {
                this.DialogResult = false;
            }
        }

        public List<String> SucursalesSeleccionadas { get; internal set; }
    }
}

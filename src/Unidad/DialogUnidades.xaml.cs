/*
 * Modal picker window for units of measure. On load it builds a controller over the SQL repository
 * if none exists and fills the grid with every unit. Pressing Enter in a text box replaces the
 * grid with the controller's filter result. Accept copies the selected row into ItemSeleccionado
 * and closes with a true result, and Cancel closes with false. Exceptions in load, filter and
 * accept are shown in a message box rather than propagated.
 */
using Controller;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Sylania.Unidad
{
    /// <summary>
    /// Interaction logic for DialogUnidades.xaml
    /// </summary>
    public partial class DialogUnidades : Window
    {
        private UnidadMedidaController controller;
        public DialogUnidades()
        {
            InitializeComponent();
            this.Loaded += DialogLinea_Loaded;
        }
        private void DialogLinea_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The controller is created only once, so a repeated Loaded reuses the same
                // instance.
                if (controller == null)
                {
                    controller = new UnidadMedidaController(new Model.Concrete.SqlUnidadMedidaRepository());
                }
                var unidades = controller.getUnidades();
                refrehsDataGrid(unidades);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                TextBox _sender = sender as TextBox;
                string text = _sender.Text;
                // Only Enter runs a query. Other keys just read the text, and if the sender is not
                // a TextBox, _sender is null and the exception is shown by the catch.
                if (e.Key == Key.Enter)
                {
                    var unidades = controller.filter(text);
                    refrehsDataGrid(unidades);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        private void refrehsDataGrid(IEnumerable<Model.Entities.UnidadMedida> unidades)
        {
            // Clearing to null first makes the grid rebind even when the same collection instance
            // is passed again.
            datagridUnidades.ItemsSource = null;
            datagridUnidades.ItemsSource = unidades;
        }
        /// <summary>
        /// Null until Accept succeeds with a selected row; it is not set when the dialog is
        /// cancelled.
        /// </summary>
        public Model.Entities.UnidadMedida ItemSeleccionado
        {
            get;
            set;
        }
        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (datagridUnidades.SelectedItem == null)
                {
                    MessageBox.Show("Seleccione un elemento para realizar esta acción.", "SYLANIA", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                else
                {
                    // The property is set before DialogResult, because assigning DialogResult
                    // closes the window and the caller reads the property after ShowDialog
                    // returns.
                    ItemSeleccionado = datagridUnidades.SelectedItem as Model.Entities.UnidadMedida;

                    this.DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}

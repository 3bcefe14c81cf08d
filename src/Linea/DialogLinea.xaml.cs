/*
 * Works as a modal picker for a product line: it lists the lines, filters them when Enter is
 * pressed in the search box, and on Aceptar returns the selected row through ItemSeleccionado with
 * DialogResult true. The controller, backed by the SQL repository, is built on load. A caller
 * should read ItemSeleccionado only after ShowDialog returns true.
 */
using Controller;
using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.Linea
{
    /// <summary>
    /// Interaction logic for DialogLinea.xaml
    /// </summary>
    public partial class DialogLinea : Window
    {
        private LineaProductoController controller;
        public DialogLinea()
        {
            InitializeComponent();
            this.Loaded += DialogLinea_Loaded;
        }

        void DialogLinea_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Created on the first load; the search handler uses this field and expects Loaded
                // to have run.
                if (controller == null)
                {
                    controller = new LineaProductoController(new SqlLineaProductoRepository());
                }

                IEnumerable<LineaProducto> lineas = controller.getLineas();
                refrehsDataGrid(lineas);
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
                TextBox textBox = sender as TextBox;
                string searchTerm = textBox.Text;

                // Only Enter runs the filter; other keys leave the grid as it is.
                if (e.Key == Key.Enter)
                {
                    IEnumerable<LineaProducto> lineas = controller.filter(searchTerm);
                    refrehsDataGrid(lineas);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void refrehsDataGrid(IEnumerable<LineaProducto> lineas)
        {
            // Setting null first makes the grid rebind even when the same enumerable instance is
            // passed again.
            datagridLineas.ItemsSource = null;
            datagridLineas.ItemsSource = lineas;
        }

        /// <summary>
        /// Stays null unless Aceptar is pressed with a row selected.
        /// </summary>
        public LineaProducto ItemSeleccionado { get; set; }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no row selected the dialog stays open and DialogResult is not set.
                if (datagridLineas.SelectedItem == null)
                {
                    MessageBox.Show("Seleccione un elemento para realizar esta acción.", "SYLANIA", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                else
                {
                    ItemSeleccionado = datagridLineas.SelectedItem as LineaProducto;
                    // Setting DialogResult closes the window and makes ShowDialog return true.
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
            // Closes the window and makes ShowDialog return false; ItemSeleccionado is not set
            // here.
            this.DialogResult = false;
        }
    }
}

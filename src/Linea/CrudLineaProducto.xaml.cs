/*
 * Lists product lines in a data grid, filters them when Enter is pressed in the search box, and
 * creates new lines through DialogFormLinea. The controller, backed by the SQL repository, is
 * built on load, and each handler catches exceptions and reports them in a message box. After a
 * successful save the full list is reloaded, which replaces any filtered view.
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
    /// Interaction logic for CrudLineaProducto.xaml
    /// </summary>
    public partial class CrudLineaProducto : Window
    {
        private LineaProductoController controller;
        public CrudLineaProducto()
        {
            InitializeComponent();
            this.Loaded +=DialogLinea_Loaded;
        }

        void DialogLinea_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Created on the first load; the key and button handlers use this field and expect
                // Loaded to have run.
                if (controller == null)
                {
                    controller = new LineaProductoController(new SqlLineaProductoRepository());
                }

                var lineas = controller.getLineas();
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
                // The text is read on every key, but only Enter triggers the controller's filter.
                string searchTerm = textBox.Text;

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

        private void btnNewLine_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DialogFormLinea dialog = new DialogFormLinea();
                // Only a true DialogResult saves; cancelling or closing the dialog does nothing.
                if (dialog.ShowDialog() == true)
                {
                    if (controller.save(dialog.LineaProducto) == true)
                    {
                        // Reloads every line rather than the current search results, so a search
                        // in effect is cleared.
                        var lineas = controller.getLineas();
                        refrehsDataGrid(lineas);
                        MessageBox.Show("La linea de producto ha sido guardada con éxito", "Sylania",  MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MessageBox.Show("Error al guardar la linea de producto.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception shows the same message as a failed save; its details go only to the
                // console.
                MessageBox.Show("Error al guardar la linea de producto.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Hand);
                Console.WriteLine(string.Format("Error al guardar la linea de producto {0}", ex));
            }
        }
    }
}

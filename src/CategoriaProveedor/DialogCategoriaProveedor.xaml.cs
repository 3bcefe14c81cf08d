/*
 * Lets the user pick one CategoriaProveedor record from a data grid and hands it back to the
 * caller. When the window loads, it creates the controller once with a SQL-backed repository and
 * fills the grid with every category. Pressing Enter in the filter box asks the same controller
 * for matching rows and replaces the grid contents. Accept stores the selected row in
 * ItemSeleccionado and sets DialogResult to true, so the caller reads that property after
 * ShowDialog returns true. Every handler except Cancel shows exceptions in a message box instead
 * of letting them escape.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using Controller;

namespace Sylania.CategoriaProveedor
{
    public partial class DialogCategoriaProveedor : Window
    {
        private CategoriaProveedorController controller;

        public DialogCategoriaProveedor()
        {
            InitializeComponent();
            this.Loaded += CategoriaProveedor_Loaded;
        }

        void CategoriaProveedor_Loaded(object sender, RoutedEventArgs e)
        {
            try {
                // Loaded can fire more than once for the same window, so the controller is created
                // only on the first load and reused afterwards.
                if (controller == null)
                {
                    controller = new CategoriaProveedorController(new SqlCategoriaProveedorRepository());
                }

                IEnumerable<Model.Entities.CategoriaProveedor> categorias = controller.getCategorias();
                refrehsDataGrid(categorias);
            }
            catch (Exception ex) {
                // ToString of the exception is shown, so the message includes the type and stack
                // trace, not only the message text.
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            try {
                TextBox textbox = sender as TextBox;
                string filtro = textbox.Text;

                // Only Enter runs the query, so typing does not hit the repository on every
                // keystroke; an empty box is passed to the filter as it is.
                if (e.Key == Key.Enter)
                {
                    var categorias = controller.filter(filtro);
                    refrehsDataGrid(categorias);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void refrehsDataGrid(IEnumerable<Model.Entities.CategoriaProveedor> categorias)
        {
            // Clearing ItemsSource first forces the grid to rebind even when the same collection
            // instance is passed again.
            datagridLineas.ItemsSource = null;
            datagridLineas.ItemsSource = categorias;
        }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (datagridLineas.SelectedItem == null)
                {
                    MessageBox.Show("Seleccione un elemento para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    // The `as` cast leaves ItemSeleccionado null if the selected row is not a
                    // CategoriaProveedor; setting DialogResult then closes the modal window.
                    ItemSeleccionado = datagridLineas.SelectedItem as Model.Entities.CategoriaProveedor;
                    this.DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Stays null unless Accept succeeded with a selected row.
        /// </summary>
        public Model.Entities.CategoriaProveedor ItemSeleccionado { get; set;}
    }
}

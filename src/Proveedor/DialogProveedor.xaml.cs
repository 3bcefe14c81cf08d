/*
 * Modal supplier picker. On load it fills datagridLineas with every supplier from a
 * ProveedorController backed by SqlProveedorRepository. Pressing Enter in the search box replaces
 * the rows with the result of controller.filter on the typed text. Accept stores the selected row
 * in ItemSeleccionado and closes with DialogResult true. Exceptions in these handlers are shown in
 * full in a message box instead of propagating.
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

namespace Sylania.Proveedor
{
    /// <summary>
    /// Lógica de interacción para DialogProveedor.xaml
    /// </summary>
    public partial class DialogProveedor : Window
    {
        private ProveedorController controller;

        public DialogProveedor()
        {
            InitializeComponent();
            this.Loaded += DialogLinea_Loaded;
        }

        private void DialogLinea_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The controller is created only the first time the window loads, so a later
                // Loaded event reuses it.
                if (controller == null)
                {
                    this.controller = new ProveedorController(new SqlProveedorRepository());
                }
                var proveedores = controller.getProveedores();
                refrehsDataGrid(proveedores);
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                var txtbx = sender as TextBox;
                string textSearch = txtbx.Text;
                // Only Enter triggers a search; other keys reach the handler but do nothing here,
                // so the grid is not refiltered on every keystroke.
                if (e.Key == Key.Return)
                {
                    IEnumerable<Model.Entities.Proveedor> productos = controller.filter(textSearch);
                    refrehsDataGrid(productos);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void refrehsDataGrid(IEnumerable<Model.Entities.Proveedor> proveedores)
        {
            // Clearing ItemsSource first makes the grid rebind even if the same sequence instance
            // is passed again.
            datagridLineas.ItemsSource = null;
            datagridLineas.ItemsSource = proveedores;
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
                    // Callers such as UCFormReparticion read ItemSeleccionado only after
                    // ShowDialog returns true.
                    ItemSeleccionado = datagridLineas.SelectedItem as Model.Entities.Proveedor;
                    this.DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        public Model.Entities.Proveedor ItemSeleccionado
        {
            get;
            set;
        }
    }
}

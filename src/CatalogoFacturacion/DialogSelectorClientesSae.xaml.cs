/*
 * Modal picker that lists ClienteSae records in a grid and hands the chosen one back to the
 * caller. On Loaded it builds a SelectorClienteSaeController over a SqlClienteSaeRepository and
 * fills the grid from getClientes. Pressing Enter in the search box replaces the grid with the
 * controller's filter results. Accept copies the selected row into ItemSeleccionado and closes
 * with DialogResult true, while Cancel closes with false, so callers read ItemSeleccionado after
 * ShowDialog returns true.
 */
using Controller.FaseII;
using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.CatalogoFacturacion
{
    /// <summary>
    /// Interaction logic for DialogSelectorClientesSae.xaml
    /// </summary>
    public partial class DialogSelectorClientesSae : Window
    {
        /// <summary>
        /// Created lazily in the Loaded handler; the Enter filter uses it, so filtering relies on
        /// Loaded having run first.
        /// </summary>
        SelectorClienteSaeController controller;
        /// <summary>
        /// Stays null until Accept succeeds with a row selected, and is set before DialogResult so
        /// it is ready when ShowDialog returns.
        /// </summary>
        public ClienteSae ItemSeleccionado { get; set; }
        public DialogSelectorClientesSae()
        {
            InitializeComponent();

            // Loading happens on Loaded rather than in the constructor, so the grid exists and
            // load errors appear in a message box instead of escaping construction.
            this.Loaded += DialogLinea_Loaded;
        }

        private void DialogLinea_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The null check keeps the existing controller if Loaded fires again, so the
                // repository is built only once per dialog.
                if (controller == null) controller = new SelectorClienteSaeController(new SqlClienteSaeRepository(null));

                IEnumerable<ClienteSae> clientes = controller.getClientes();
                refrehsDataGrid(clientes);
            }
            catch (Exception ex)
            {
                // A failure in building the controller or in the query is shown with the full
                // exception text and leaves the grid empty.
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                TextBox txt = sender as TextBox;
                string filtro = txt.Text;

                // Only Enter runs a query, so the controller is not called on every keystroke; the
                // whole current box text is the filter.
                if (e.Key == Key.Enter)
                {
                    IEnumerable<ClienteSae> clientes = controller.filter(filtro);
                    refrehsDataGrid(clientes);
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        private void refrehsDataGrid(IEnumerable<ClienteSae> clientes)
        {
            // Clearing ItemsSource first makes the grid rebind even if the same collection
            // instance comes back, so it always redraws with the new results.
            datagridClientes.ItemsSource = null;
            datagridClientes.ItemsSource = clientes;
        }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With nothing selected the user sees an error and the dialog stays open.
                if (datagridClientes.SelectedItem == null) MessageBox.Show("Seleccione un elemento para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Error);
                else
                {
                    // The as cast yields null for a row that is not a ClienteSae, and the dialog
                    // still closes with true.
                    ItemSeleccionado = datagridClientes.SelectedItem as ClienteSae;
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
            // Setting DialogResult closes a window opened with ShowDialog and becomes its return
            // value.
            this.DialogResult = false;
        }
    }
}

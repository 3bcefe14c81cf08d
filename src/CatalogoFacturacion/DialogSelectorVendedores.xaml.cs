/*
 * Modal picker for VEND records that works like the client selector: it loads all of them into a
 * grid, filters on Enter and returns the chosen row. On Loaded a SelectorVendorController over a
 * SqlVENDRepository supplies getVendedores for the first fill and filter for searches. Accept
 * stores the grid selection in ItemSeleccionado and closes with true; Cancel closes with false.
 */
using Controller.FaseII;
using Model.Abstract;
using Model.ConcreteSae7;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.CatalogoFacturacion
{
    /// <summary>
    /// Interaction logic for DialogSelectorVendedores.xaml
    /// </summary>
    public partial class DialogSelectorVendedores : Window
    {
        /// <summary>
        /// Built on first Loaded; the search handler depends on it already existing.
        /// </summary>
        SelectorVendorController controller;
        /// <summary>
        /// Holds the accepted row, or null when the dialog was cancelled or closed another way.
        /// </summary>
        public VEND ItemSeleccionado { get; set; }
        public DialogSelectorVendedores()
        {
            InitializeComponent();

            // Querying waits for Loaded so the grid is ready and errors are caught by that
            // handler's message box.
            this.Loaded += DialogLinea_Loaded;
        }

        private void DialogLinea_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reused if Loaded is raised again, keeping a single repository per dialog.
                if (controller == null) controller = new SelectorVendorController(new SqlVENDRepository());

                IEnumerable<VEND> agentes = controller.getVendedores();
                refrehsDataGrid(agentes);
            }
            catch (Exception ex)
            {
                // Any load error is reported with the exception text and the grid stays empty.
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                TextBox txt = sender as TextBox;
                string filtro = txt.Text;

                // Enter is the only key that queries; the filter string is the box's full current
                // text.
                if (e.Key == Key.Enter)
                {
                    IEnumerable<VEND> vendedores = controller.filter(filtro);
                    refrehsDataGrid(vendedores);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        private void refrehsDataGrid(IEnumerable<VEND> vendedores)
        {
            // Nulling ItemsSource before assigning forces a refresh even when the controller
            // returns the same collection object.
            datagridVendedores.ItemsSource = null;
            datagridVendedores.ItemsSource = vendedores;
        }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without a selection the dialog reports an error and does not close.
                if (datagridVendedores.SelectedItem == null) MessageBox.Show("Seleccione un elemento para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Error);
                else
                {
                    // The property is filled before DialogResult so it is available once
                    // ShowDialog returns true.
                    ItemSeleccionado = datagridVendedores.SelectedItem as VEND;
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
            // Closes the modal dialog and makes ShowDialog return false.
            this.DialogResult = false;
        }
    }
}

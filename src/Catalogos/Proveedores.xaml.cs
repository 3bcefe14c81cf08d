/*
 * A WPF window lists suppliers (ProveedorErp) from a ProveedorSaeController and keeps a full
 * in-memory copy in cache. Every grid view is built from that list: the tab filter on STATUS, the
 * name or RFC search, and suppliers added through the new-supplier form. Loaded sets up the
 * controller and fills the cache. ContentRendered then offers an import when the controller
 * reports no data, so it relies on Loaded having run first.
 */
using Controller;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Sylania.Catalogos
{
    /// <summary>
    /// Interaction logic for Proveedores.xaml
    /// </summary>
    public partial class Proveedores : Window
    {
        /// <summary>
        /// Public so a caller can supply a controller before the window loads; Loaded falls back to
        /// the singleton only when it is still null.
        /// </summary>
        public ProveedorSaeController controller;
        /// <summary>
        /// Holds every loaded supplier and is the source for all filtering; each view after Loaded
        /// is a new list, so changes to cache show only after the grid is rebuilt.
        /// </summary>
        public List<ProveedorErp> cache;

        public Proveedores()
        {
            InitializeComponent();

            Loaded += Proveedores_Loaded;
            ContentRendered += Proveedores_ContentRendered;
        }

        private void Proveedores_ContentRendered(object sender, EventArgs e)
        {
           
            // Uses the controller set in Loaded, which WPF raises before ContentRendered.
            if ( controller.isEmpty())
            {
                MessageBoxResult msgImport = MessageBox.Show("¿Desea importar el catalogo de proveedores?", "Fenix", MessageBoxButton.YesNo, MessageBoxImage.Question);


                if ( msgImport.Equals(MessageBoxResult.Yes))
                {
                    DialogProgressImportarProveedores dialog = new DialogProgressImportarProveedores(controller);
                    dialog.Owner = this;
                    // Modal, so the window waits for the import to finish, then the cache filled in
                    // Loaded is reloaded.
                    dialog.ShowDialog();
                    cache = controller.getProveedoresErp().ToList();
                    refreshDataGrid();
                }
            }
           
        }

        private void Proveedores_Loaded(object sender, RoutedEventArgs e)
        {
            if (controller == null)
            {
                controller = ProveedorSaeController.getInstance();
            }

            cache = controller.getProveedoresErp().ToList();
            datagridProveedores.ItemsSource = cache;
        }

       
        /// <summary>
        /// The form opens modeless with no supplier, so this handler returns at once and the result
        /// arrives later through Closing.
        /// </summary>
        private void btnNewProveedor_Click(object sender, RoutedEventArgs e)
        {
            FrmProveedor frmProveedor = new FrmProveedor(null);
            frmProveedor.Owner = Window.GetWindow(this);
            frmProveedor.Show();
            frmProveedor.Closing += new System.ComponentModel.CancelEventHandler(Dialog_Closing);
        }


        /// <summary>
        /// Adds the form's supplier to cache only when the form reports a successful transaction,
        /// then reapplies the current tab filter; cancelled forms change nothing.
        /// </summary>
        private void Dialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

            FrmProveedor frmProveedor = sender as FrmProveedor;

            if (frmProveedor.SuccessTransaction)
            {
                ProveedorErp proveedor = frmProveedor.Proveedor;
                cache.Add(proveedor);
                refreshDataGrid();
            }
        }

        /// <summary>
        /// Opens the edit form modeless with no Closing handler, so closing it neither changes
        /// cache nor rebuilds the grid.
        /// </summary>
        private void datagridProveedores_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if ( datagridProveedores.SelectedItem != null)
            {
                ProveedorErp selectedProveedor = datagridProveedores.SelectedItem as ProveedorErp;
                FrmProveedor frmProveedor = new FrmProveedor(selectedProveedor);
                frmProveedor.Owner = Window.GetWindow(this);
                frmProveedor.Show();
            }
        }

        private void TabItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            refreshDataGrid();
        }

        /// <summary>
        /// Maps tab index to a STATUS filter: 0 keeps only "A", 1 keeps every other value including
        /// null, and 2 or any other index keeps all. For example, suppliers with STATUS "A", "B"
        /// and null show one row on tab 0 and two on tab 1.
        /// </summary>
        private void refreshDataGrid()
        {
            List<ProveedorErp> filter = cache.ToList<ProveedorErp>();


            switch ( tabFilter.SelectedIndex)
            {
                case 0: filter = cache.Where(c => c.STATUS == "A").ToList<ProveedorErp>(); break;
                case 1: filter = cache.Where(c => c.STATUS != "A").ToList<ProveedorErp>(); break;
                case 2: filter = cache.ToList<ProveedorErp>(); break;
                default : filter = cache.ToList<ProveedorErp>(); break;
            }

            datagridProveedores.ItemsSource = filter.ToList();



        }

        /// <summary>
        /// The search ignores the selected tab and always filters the whole cache; an empty box
        /// restores every supplier.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            string key = txtSearch.Text;

            if ( key != "")
            {
                // string.Contains is ordinal and case-sensitive, so "ab" matches "Cables" but not
                // "ABC".
                IEnumerable<ProveedorErp> filter = cache.Where(c => c.NOMBRE.Contains(key) || c.RFC.Contains(key));
                datagridProveedores.ItemsSource = filter.ToList<ProveedorErp>();
            }
            else
            {
                datagridProveedores.ItemsSource = cache.ToList<ProveedorErp>();
            }
        }
    }
}

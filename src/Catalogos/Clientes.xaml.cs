/*
 * Shows the client catalogue in a grid, working from an in-memory list instead of querying the
 * controller on every view. Loaded gets the controller and fills the cache. ContentRendered, which
 * WPF raises after Loaded, offers an import when the controller reports no clients, then reloads
 * the cache. The tab filter, the text search and new-client saves all read or extend that one
 * cache, and each builds a fresh list for the grid's ItemsSource.
 */
using Controller;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.Catalogos
{
    /// <summary>
    /// Lógica de interacción para Clientes.xaml
    /// </summary>
    public partial class Clientes : Window
    {
        /// <summary>
        /// Assigned in Clientes_Loaded. Clientes_ContentRendered reads it without a null check, so
        /// it depends on Loaded having run first.
        /// </summary>
        private ClienteSaeController controller;
        /// <summary>
        /// Holds every loaded client. Grid views are always new lists built from it, so filtering
        /// or searching never removes rows from the cache itself.
        /// </summary>
        public List<ClienteErp> cache;

        public Clientes()
        {
            InitializeComponent();
            Loaded += Clientes_Loaded;

            // ContentRendered comes after the window is drawn, so the import question appears over
            // a visible window whose controller is already set.
            ContentRendered += Clientes_ContentRendered;
        }

        /// <summary>
        /// Evento que muestra la ventana de importacion de clientes al iniciar.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Clientes_ContentRendered(object sender, EventArgs e)
        {
            // The import is offered only when the catalogue is empty. With existing data the
            // window goes straight to the cached list.
            if (controller.isEmpty()) {
                if (MessageBox.Show("¿Desea importar el catalogo de clientes?", "Fenix", 
                    MessageBoxButton.YesNo, MessageBoxImage.Question).Equals(MessageBoxResult.Yes)) {

                            DialogProgressImportarClientes dialog = 
                                new DialogProgressImportarClientes(controller);
                            dialog.Owner = this;
                            // The dialog is modal. The cache was filled on Loaded, before the
                            // import ran, so it is read again once the import has finished.
                            dialog.ShowDialog();
                            cache = controller.getClientesErp().ToList();
                            // Reapplies the selected tab's filter to the reloaded cache, rather
                            // than showing the raw list.
                            refreshDataGrid();
                }
            }
        }

        void Clientes_Loaded(object sender, RoutedEventArgs e)
        {
            if (controller == null)
            {
                 controller = ClienteSaeController.getInstance();
            }

            // Guardamos en cache.
            cache = controller.getClientesErp().ToList();

            // The first binding shows the whole cache whatever tab is selected. The tab filter
            // only applies after a tab click or a refreshDataGrid call.
            datagridClientes.ItemsSource = cache;

        }

        private void btnNewCliente_Click(object sender, RoutedEventArgs e)
        {
            // Passing null opens the form for a new client. The double-click handler passes the
            // selected client instead.
            FrmClientes form = new FrmClientes(null);
            form.Owner = Window.GetWindow(this);
            form.Show();

            //Valida cerrado y realiza acciones.
            form.Closing+=Dialog_Closing;

        }

        private void Dialog_Closing(object sender, CancelEventArgs e)
        {
            FrmClientes form = sender as FrmClientes;

            // Only a form that reports a successful transaction adds to the cache. Closing it any
            // other way leaves the list unchanged.
            if (form.SuccessTransaction)
            {
                ClienteErp clienteNuevo = form.Cliente;
                cache.Add(clienteNuevo);
                // The new client is filtered like the rest. Under tab 0 it appears only if its
                // STATUS is "A".
                refreshDataGrid();
            }
        }

        private void datagridClientes_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (datagridClientes.SelectedItem != null)
            {
                ClienteErp cliente = datagridClientes.SelectedItem as ClienteErp;
                FrmClientes form = new FrmClientes(cliente);
                form.Owner = Window.GetWindow(this);
                form.Show();
            }
        }

        private void TabItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            refreshDataGrid();
        }

        private void refreshDataGrid()
        {
            List<ClienteErp> source;
            
            // Example: with the cache holding STATUS values "A", "B" and "A", index 0 shows two
            // rows, index 1 shows one, and index 2 or any other index shows all three.
            switch (tabFilter.SelectedIndex) {
                case 0:
                    source = cache.Where(c => c.STATUS == "A").ToList<ClienteErp>();
                    break;
                case 1:
                    source = cache.Where(c => c.STATUS != "A").ToList<ClienteErp>();
                    break;
                case 2:
                    source = cache.ToList<ClienteErp>();
                    break;
                default:
                    source = cache.ToList<ClienteErp>();
                    break;
            }

            datagridClientes.ItemsSource = source;
        }

        /// <summary>
        /// Busca de forma local los clientes que corresponden a la busqueda, busca en el campo NOMBRE - RFC.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            string search = txtSearch.Text;

            // An empty box restores the full cache and ignores the tab filter. string.Contains is
            // ordinal and case-sensitive, so "ab" does not match "AB".
            if (search != "")
            {
                // LINQ query.
                IEnumerable<ClienteErp> query =
                    from c in cache 
                    where 
                        c.NOMBRE.Contains(search) || 
                        c.RFC.Contains(search)
                    select c;

                datagridClientes.ItemsSource = query.ToList<ClienteErp>();
            }

            else {
                datagridClientes.ItemsSource = cache.ToList<ClienteErp>();
            }
        }
    }
}

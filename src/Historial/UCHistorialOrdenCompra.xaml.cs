/*
 * Shows the purchase-order history as a grid beside a detail panel. On load it builds a
 * HistorialController, lists ORDEN_DE_COMPRA history entries newest first and hosts a
 * UCOrdenCompra for details. Double-clicking an entry fetches its purchase order through the
 * controller and reloads the detail panel with it. The add button opens an OrdenCompra window
 * without blocking, and the list reloads when that window starts closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Controller;
using Sylania.Orden;
using Model.Abstract;
using Model.Concrete;
using Model.Entities;



namespace Sylania.Historial
{
    /// <summary>
    /// Interaction logic for UCHistorialOrdenCompra.xaml
    /// </summary>
    public partial class UCHistorialOrdenCompra : UserControl
    {

        #region Members
        HistorialController controller;

        /// <summary>
        /// Detail panel reused for every double click; it is created on load, not in the
        /// constructor.
        /// </summary>
        UCOrdenCompra ucOrdenCompra;
        #endregion Members


        #region Constructor
        public UCHistorialOrdenCompra()
        {
            InitializeComponent();

            Loaded += HistorialOrdenCompra_Loaded;
        }
        #endregion Constructor



        #region Events Methods

        //----------------------------
        private void HistorialOrdenCompra_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ucOrdenCompra = new UCOrdenCompra();

                // The controller only gets the repositories passed here; the other arguments are
                // null.
                controller = new HistorialController(new SqlRegistroHistorialRepository(), null, new SqlOrdenCompraRepository(), null, null, 
                                                    new SqlProveedorRepository(), null, new SqlConfiguracionRepository());

                refresh();

                // Each Loaded event creates another detail control and adds it to gridDetail.
                gridDetail.Children.Add(ucOrdenCompra);
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        //----------------------------
        private void btnAddOrden_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                Sylania.Orden.OrdenCompra dialog = new Sylania.Orden.OrdenCompra();
                dialog.Owner = Window.GetWindow(this);

                // Show returns at once, so the Closing handler is attached after the window is
                // already open; it still runs when that window starts closing.
                dialog.Show();

                dialog.Closing += Dialog_Closing;
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        //----------------------------
        void Dialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            refresh();
        }

       
        //-----------------------------
        private void datagridRegistros_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (datagridRegistros.SelectedItem != null)
                {
                   // The as cast yields null for a row that is not a RegistroHistorial, and
                   // getDetail then receives that null.
                   RegistroHistorial registro = datagridRegistros.SelectedItem as RegistroHistorial;

                   Model.Entities.OrdenCompra ordenCompra = controller.getDetail(registro);

                   ucOrdenCompra.reload(ordenCompra);
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(String.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region Private Methods
        //------------
        private void refresh()
        {
           IEnumerable<RegistroHistorial> registros = controller.getHistorial(RegistroHistorialTipo.ORDEN_DE_COMPRA);

           datagridRegistros.ItemsSource = null;
           // OrderByDescending is deferred, so the sort runs when the grid enumerates the
           // sequence; the newest Fecha comes first.
           datagridRegistros.ItemsSource = registros.OrderByDescending(h => h.Fecha);
         }
        #endregion

    }
}

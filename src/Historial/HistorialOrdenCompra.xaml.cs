/*
 * Lists purchase-order history records and shows a selected order in a UCOrdenCompra detail
 * control. The Loaded handler builds a HistorialController with history, purchase-order, supplier
 * and configuration repositories, and refresh binds every purchase-order record, newest Fecha
 * first, with no grouping by folio. Double-clicking a record loads its order through getDetail.
 * Opening the OrdenCompra window and closing it triggers a refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Controller;
using Model.Concrete;
using Model.Entities;
using Sylania.Orden;
using Sylania.Historial;
using System.Windows.Controls.Ribbon;
using System.Collections;

namespace Sylania.Historial
{
    /// <summary>
    /// Lógica de interacción para HistorialOrdenCompra.xaml
    /// </summary>
    public partial class HistorialOrdenCompra : Window
    {

        private HistorialController controller;
        private UCOrdenCompra ucOrdenCompra;

        public HistorialOrdenCompra()
        {
            this.InitializeComponent();
            this.Loaded += HistorialOrdenCompra_Loaded;
        }

        void HistorialOrdenCompra_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ucOrdenCompra = new UCOrdenCompra();
                // Only the history, purchase-order, supplier and configuration slots are filled;
                // the other four get null.
                controller = new HistorialController(new SqlRegistroHistorialRepository(), null, new SqlOrdenCompraRepository(), null,null, new SqlProveedorRepository(), null, new SqlConfiguracionRepository());
                this.refresh();
                // Added after refresh, so if loading fails the detail area stays empty and the
                // error message appears.
                gridDetail.Children.Add(ucOrdenCompra);
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            // Focus returns to the owner only when the close was not cancelled during
            // base.OnClosing.
            if (!e.Cancel)
                if (this.Owner != null)
                    this.Owner.Focus();
        }

        private void btnAddOrden_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Orden.OrdenCompra ordenCompra = new Orden.OrdenCompra();
                ordenCompra.Owner = this;
                ordenCompra.Show();
                // Attached after Show; the list reloads when the order window starts closing.
                ordenCompra.Closing += new System.ComponentModel.CancelEventHandler(Dialog_Closing);   
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }     
        }

        void Dialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.refresh();
        }

        private void datagridRegistros_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (datagridRegistros.SelectedItem != null)
                {
                    RegistroHistorial registro = datagridRegistros.SelectedItem as RegistroHistorial;
                    // Model.Entities is spelled out because the Sylania.Orden namespace also has
                    // an OrdenCompra class, used in btnAddOrden_Click.
                    Model.Entities.OrdenCompra orden = controller.getDetail(registro);
                    ucOrdenCompra.reload(orden);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void refresh()
        {
            IEnumerable<RegistroHistorial> registros = controller.getHistorial(RegistroHistorialTipo.ORDEN_DE_COMPRA);
            datagridRegistros.ItemsSource = null;
            // OrderByDescending is deferred, so the query is sorted when the grid enumerates it;
            // each record gets its own row, unlike the other history windows.
            datagridRegistros.ItemsSource = registros.OrderByDescending(h => h.Fecha);
        }
    }
}

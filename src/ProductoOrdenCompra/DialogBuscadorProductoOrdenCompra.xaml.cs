/*
 * Lets the user pick one or more purchase-order products in a modal window. The supplier given to
 * the constructor is kept until the window loads. It is then handed to a
 * UCBuscadorProductoOrdenCompra placed in gridBuscador. Accept copies that control's selected grid
 * rows into ItemSeleccionados and closes with DialogResult true.
 */
using Controller;
using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.ProductoOrdenCompra
{
    /// <summary>
    /// Lógica de interacción para DialogBuscadorProductoOrdenCompra.xaml
    /// </summary>
    public partial class DialogBuscadorProductoOrdenCompra : Window
    {
        private UCBuscadorProductoOrdenCompra buscador;
        /// <summary>
        /// Kept only to build the search control once the window has loaded.
        /// </summary>
        private Model.Entities.Proveedor proveedorInicial;

        public DialogBuscadorProductoOrdenCompra(Model.Entities.Proveedor proveedorInicial)
        {
            InitializeComponent();
            this.proveedorInicial = proveedorInicial;
            this.Loaded += DialogProductoOrdenCompra_Loaded;
        }

        private void DialogProductoOrdenCompra_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                buscador = new UCBuscadorProductoOrdenCompra(proveedorInicial);
                gridBuscador.Children.Add(buscador);
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // SelectedItem is null exactly when no row is selected, so this rejects an empty
                // selection; with several rows selected, every one of them is collected below.
                if (buscador.datagridProductos.SelectedItem == null)
                {
                    MessageBox.Show("Seleccione un elemento para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    ItemSeleccionados = new List<Model.Entities.ProductoOrdenCompra>();

                    foreach (Object item in buscador.datagridProductos.SelectedItems)
                    {
                        var prod = item as Model.Entities.ProductoOrdenCompra;
                        ItemSeleccionados.Add(prod);
                    }

                    // Setting DialogResult on a window opened with ShowDialog closes it and makes
                    // ShowDialog return this value.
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

        public List<Model.Entities.ProductoOrdenCompra> ItemSeleccionados
        {
            get;
            set;
        }
    }
}

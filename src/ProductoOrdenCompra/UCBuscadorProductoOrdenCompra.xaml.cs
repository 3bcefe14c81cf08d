/*
 * User control for picking purchase-order products by supplier. The controller holds the chosen
 * suppliers and supplies the categories, product lines and filtered products derived from them.
 * Suppliers can be added by key with Return, through the supplier search dialog, or indirectly by
 * entering a product key, which adds that product's supplier. They can be removed one at a time
 * with Delete or all at once with the clear button. Each change to the supplier set calls
 * refreshDataGridProveedores, which also reloads the product grid. Checkbox changes reload only
 * the product grid.
 */
using Sylania.ProductoOrdenCompra;
using Microsoft.Win32;
using Model.Concrete;
using Model.Entities;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.ProductoOrdenCompra
{
    /// <summary>
    /// Interaction logic for UCBuscadorProductoOrdenCompra.xaml
    /// </summary>
    public partial class UCBuscadorProductoOrdenCompra : UserControl
    {
        private Controller.ProductoOrdenCompraController controller;

        private Model.Entities.Proveedor proveedorInicial;

        /// <summary>
        /// An initial supplier, if given, is added to the controller during construction, so the
        /// grids open already filtered by it.
        /// </summary>
        public UCBuscadorProductoOrdenCompra(Model.Entities.Proveedor proveedorInicial = null)
        {
            InitializeComponent();

            this.proveedorInicial = proveedorInicial;

            init();
        }

        private void init()
        {
            try
            {
                if (controller == null)
                {
                    // The controller is built on SQL repositories for products, suppliers and
                    // supplier families; all selection state of this control lives in it.
                    controller = new Controller.ProductoOrdenCompraController(new SqlProductoOrdenCompraRepository(), new SqlProveedorRepository(), new SqlProveedorFamiliaRepository());
                }

                if (proveedorInicial != null)
                {
                    controller.addProveedor(proveedorInicial);
                }

                refreshDataGridProveedores();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // The key is read on every key press, but it is used only when Return is pressed.
                string claveProveedor = txtClaveProveedor.Text;

                if (e.Key == Key.Return)
                {
                    // The probe object carries only Clave, so this check receives no supplier data
                    // other than the typed key.
                    if (controller.exist(new Model.Entities.Proveedor { Clave = claveProveedor }))
                    {
                        MessageBox.Show("El proveedor que intenta agregar ya existe", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }

                    // A null result means no supplier has that key; the user is told, and the list
                    // stays unchanged.
                    Model.Entities.Proveedor proveedor = controller.getProveedor(claveProveedor);

                    if (proveedor == null)
                    {
                        MessageBox.Show("Proveedor no encontrado.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    controller.addProveedor(proveedor);
                    refreshDataGridProveedores();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void txtClaveProducto_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                string claveProducto = txtClaveProducto.Text;

                if (e.Key == Key.Return)
                {
                    // A product whose key the controller already reports as existing is rejected
                    // before any lookup.
                    if (controller.exist(new Model.Entities.ProductoOrdenCompra { Clave = claveProducto }))
                    {
                        MessageBox.Show("El producto que intenta agregar ya existe", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }

                    Model.Entities.ProductoOrdenCompra productoOrdenCompra = controller.getProducto(claveProducto);

                    if (productoOrdenCompra == null)
                    {
                        MessageBox.Show("Producto no encontrado.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    Model.Entities.Proveedor proveedor = null;

                    // When the product has no supplier key, it is filled in from the article key
                    // so the supplier can still be looked up and added.
                    if (productoOrdenCompra.ClaveProveedor == "")
                    {
                        productoOrdenCompra.ClaveProveedor = controller.getClaveProveedorByClaveArt(productoOrdenCompra.Clave);
                    }

                    proveedor = controller.getProveedor(productoOrdenCompra.ClaveProveedor);

                    controller.addProveedor(proveedor);

                    refreshDataGridProveedores();

                    // After the refresh, the product is searched for in the filtered grid so it
                    // can be selected. If the checkbox filters exclude it, the index stays -1 and
                    // the grid is left with no selection.
                    int productSelectedIndex = -1;

                    for (int i = 0; i < datagridProductos.Items.Count; i++)
                    {
                        Model.Entities.ProductoOrdenCompra item = datagridProductos.Items[i] as Model.Entities.ProductoOrdenCompra;

                        if (item.Clave == productoOrdenCompra.Clave)
                        {
                            productSelectedIndex = i;
                            break;
                        }
                    }

                    datagridProductos.SelectedIndex = productSelectedIndex;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnSearchProveedor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Sylania.Proveedor.DialogProveedor dialog = new Sylania.Proveedor.DialogProveedor();

                dialog.Owner = Window.GetWindow(this);

                // Only a confirmed dialog adds the chosen supplier, and only if the controller
                // does not already hold it; otherwise a warning is shown.
                if (dialog.ShowDialog() == true)
                {
                    Model.Entities.Proveedor proveedor = dialog.ItemSeleccionado;

                    if (!controller.exist(proveedor))
                    {
                        controller.addProveedor(proveedor);

                        refreshDataGridProveedores();
                    }
                    else
                    {
                        MessageBox.Show("El proveedor ya existe en el filtro actual", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// ItemsSource is reassigned and Items.Refresh is called for each grid, so the grids show
        /// the controller's current contents. The categories and lines depend on the supplier set,
        /// and the product grid is reloaded last.
        /// </summary>
        private void refreshDataGridProveedores()
        {
            dgProveedores.ItemsSource = controller.Proveedores;
            dgProveedores.Items.Refresh();

            datagridCategorias.ItemsSource = controller.Categorias;
            datagridCategorias.Items.Refresh();

            datagridLineas.ItemsSource = controller.LineasProducto;
            datagridLineas.Items.Refresh();

            refrescarProductosPorFiltros();
        }

        /// <summary>
        /// ProductosFiltrados is read again on every call, so the product grid picks up the current
        /// supplier set and filter state.
        /// </summary>
        private void refrescarProductosPorFiltros()
        {
            datagridProductos.ItemsSource = controller.ProductosFiltrados;
            datagridProductos.Items.Refresh();
        }

        #region Filtros de acuerdo a checkbox
        /// <summary>
        /// Checking or unchecking a filter only changes which products are shown; the supplier,
        /// category and line grids are left as they are.
        /// </summary>
        private void OnChecked(object sender, RoutedEventArgs e)
        {
            refrescarProductosPorFiltros();
        }

        private void UnChecked(object sender, RoutedEventArgs e)
        {
            refrescarProductosPorFiltros();
        }
        #endregion

        private void btnQuitarProveedores_Click(object sender, RoutedEventArgs e)
        {
            // Clears the controller's selection, after which every grid is reloaded from its
            // emptied state.
            controller.limpiar();
            refreshDataGridProveedores();
        }

        private void dgProveedores_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete acts only when a supplier row is selected; other keys and empty selections
            // are ignored.
            Model.Entities.Proveedor proveedor = dgProveedores.SelectedItem as Model.Entities.Proveedor;

            if (proveedor != null)
            {
                if (e.Key == Key.Delete)
                {
                    controller.removeProveedor(proveedor);
                    refreshDataGridProveedores();
                }
            }
        }
    }
}

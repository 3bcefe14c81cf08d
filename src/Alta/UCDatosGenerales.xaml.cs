/*
 * Edits the general data of a Producto handed in by the caller. The control binds that object as
 * DataContext on first load and writes key, línea, SAT code, type, units and clasificación
 * contable back into producto.DatosGenerales as the user types or picks. The controllers are built
 * on the first Loaded, so the key handlers that call productoController depend on Loaded having
 * run. On Return or Tab, typed values are checked against the repositories, and each search button
 * opens a modal dialog whose chosen item fills both the model and the text box. The type radio
 * buttons reset the unit and clasificación selections, so the load step restores the saved values
 * afterwards.
 */
using Controller;
using Sylania.CodigoProdServ;
using Sylania.Esquema;
using Sylania.Linea;
using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.Alta
{
    /// <summary>
    /// Lógica de interacción para UCDatosGenerales.xaml
    /// </summary>
    public partial class UCDatosGenerales : UserControl
    {
        /// <summary>
        /// Caller's product instance; every handler writes straight into it, so the caller sees
        /// each change.
        /// </summary>
        private Producto producto;

        /// <summary>
        /// Both controllers stay null until the first Loaded creates them.
        /// </summary>
        private UnidadMedidaController controller;
        private ProductoController productoController;

        public UCDatosGenerales(Producto producto)
        {
            InitializeComponent();
            this.producto = producto;
            this.Loaded += UCDatosGenerales_Loaded;
        }
        private void UCDatosGenerales_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control is reattached, so the controllers are
                // built once and then reused.
                if (controller == null)
                {
                    controller = new UnidadMedidaController(new SqlUnidadMedidaRepository());
                    // Several constructor slots are passed null; only the repositories given here
                    // are available to this controller instance.
                    productoController = new ProductoController(null
                                                                , new SqlProductoRepository(null)
                                                                , null
                                                                , null
                                                                , null
                                                                , null
                                                                , new SqlRespaldoProductoRepository()
                                                                , new SqlProveedorFamiliaRepository()
                                                                , new SqlLineaProductoRepository()
                                                                , new SqlCodigoProdServRepository()
                                                                , new SqlInveAltaRepository(null)
                                                                , new SqlConfiguracionRepository()
                                                                , new Model.ConcreteSae7.SqlMULTRepository(null)
                                                                , new SqlRemoteMultiInveRepository(null));
                }

                IEnumerable<UnidadMedida> unidades = controller.getUnidades();
                // Saved values are read before any selection changes, because the combo and radio
                // handlers below write into the same DatosGenerales fields and would replace them.
                var unidadEntradaGuardada = producto.DatosGenerales.UnidadEntrada;
                var unidadSalidaGuardada = producto.DatosGenerales.UnidadSalida;
                string clasificacionGuardada = producto.DatosGenerales.ClasificacionContable;

                // First load only: both combos share one unit list, index 8 is preselected and the
                // product is bound. Later loads keep the existing sources and selections.
                if (this.DataContext == null)
                {
                    cbUnidadEntrada.ItemsSource = unidades;
                    cbUnidadSalida.ItemsSource = unidades;
                    cbUnidadEntrada.SelectedIndex = 8;
                    cbUnidadSalida.SelectedIndex = 8;
                    this.DataContext = producto;
                }
                txtLinea.Text = producto.DatosGenerales.Linea;
                cbClasificacionContable.Text = producto.DatosGenerales.ClasificacionContable;
                txtCodigoProdServ.Text = producto.DatosGenerales.CodigoProdServ;
                // Checking a radio button here can run its Checked handler, which clears both unit
                // selections and forces clasificación to index 0; the restores below undo that.
                seleccionarTipoOServicio(producto.DatosGenerales.Tipo);
                // A saved unit is written back only if its clave exists in the catalogue;
                // otherwise the field keeps whatever the handlers set.
                if (unidades.Any(u => u.Clave == unidadEntradaGuardada))
                {
                    producto.DatosGenerales.UnidadEntrada = unidadEntradaGuardada;
                }
                if (unidades.Any(u => u.Clave == unidadSalidaGuardada))
                {
                    producto.DatosGenerales.UnidadSalida = unidadSalidaGuardada;
                }
                if (!string.IsNullOrEmpty(clasificacionGuardada))
                {
                    producto.DatosGenerales.ClasificacionContable = clasificacionGuardada;
                    // The saved code is matched against each item's Tag, and with no match the
                    // current item is reassigned. That reassignment raises no selection change, so
                    // producto keeps the saved code even while the combo shows another item.
                    cbClasificacionContable.SelectedItem = cbClasificacionContable.Items.OfType<ComboBoxItem>()
                        .FirstOrDefault(i => i.Tag != null && i.Tag.ToString() == clasificacionGuardada)
                        ?? cbClasificacionContable.SelectedItem;
                }
                // Runs last so that both combos show the units now stored in producto.
                mostrarUnidades(unidades);
            }
            catch (Exception ex)
            {
                // Any load failure, repository errors included, is shown with the full exception
                // text instead of being propagated.
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Only the two known types check a radio button; any other value leaves both as they are.
        /// </summary>
        private void seleccionarTipoOServicio(TipoProducto tipo)
        {
            if (tipo.Equals(TipoProducto.Producto))
            {
                rbProducto.IsChecked = true;
            }
            if (tipo.Equals(TipoProducto.Servicio))
            {
                rbServicio.IsChecked = true;
            }
        }
        /// <summary>
        /// Looks up each stored clave in the unit list and selects the matching object; with no
        /// match the combo keeps its current selection.
        /// </summary>
        private void mostrarUnidades(IEnumerable<UnidadMedida> unidades)
        {
            UnidadMedida unidadEntrada = unidades.Where(u => u.Clave == producto.DatosGenerales.UnidadEntrada).FirstOrDefault();
            if (unidadEntrada != null)
            {
                cbUnidadEntrada.SelectedItem = unidadEntrada;
            }
            UnidadMedida unidadSalida = unidades.Where(u => u.Clave == producto.DatosGenerales.UnidadSalida).FirstOrDefault();
            if (unidadSalida != null)
            {
                cbUnidadSalida.SelectedItem = unidadSalida;
            }
        }
        /// <summary>
        /// Product key entry: on Return or Tab the key must be non-empty, contain no space and not
        /// already exist. Only then is the product enabled and typed as Producto.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox t = sender as TextBox;
            string txt = t.Text;

            // verificando la longitud maxima de la clave de producto
            if (txt.Count() > 15)
            {
                // Length is measured before the pressed key takes effect: at 15 characters the key
                // still passes, at 16 the event is marked handled.
                e.Handled = true;
            }
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                // Only the space character is rejected; other whitespace passes this check.
                if (txt.Length <= 0 || txt.Contains(" "))
                {
                    MessageBox.Show("* La clave del articulo no debe contener campos en blanco.\n* La clave del articulo no debe estar vacia", "FENIX", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    try
                    {
                        // Needs productoController from Loaded; if it is still null the call
                        // throws and the catch below reports it.
                        bool exist = productoController.Exist(txt);
                        if (exist)
                        {
                            MessageBox.Show("El codigo de producto ya ha sido dado de alta.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        else
                        {
                            // Checking Producto here runs the same reset of units and
                            // clasificación as a manual click.
                            producto.IsEnabled = true;
                            rbProducto.IsChecked = true;
                            txtDescripcion.Focus();
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format("Error: {0}", ex), "FENIX", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        private void txtDescripcion_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox t = sender as TextBox;
            string txt = t.Text;

            // Same pre-key length measure as the key box, with a limit of 40.
            if (txt.Count() > 40)
            {
                e.Handled = true;
            }
        }

        private void Linea_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox t = sender as TextBox;
            string txt = t.Text;

            if (txt.Count() > 10)
            {
                e.Handled = true;
            }
            // Línea is validated on Return or Tab. A failed check clears only the text box and
            // leaves producto.DatosGenerales.Linea as it was.
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                // modificando la linea
                bool exist = productoController.existLinea(txt);
                if (!exist)
                {
                    MessageBox.Show(string.Format("La linea {0} no es válida.", txt), "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                    t.Text = "";
                }
                else
                {
                    producto.DatosGenerales.Linea = txt;
                    txtTiempoSurtido.Focus();
                }
            }
        }

        private void Codigo_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox t = sender as TextBox;
            string txt = t.Text;

            if (txt.Count() > 10)
            {
                e.Handled = true;
            }
            // Same pattern for the SAT code: an invalid code clears the box, a valid one is
            // stored, and focus stays in place.
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                bool exist = productoController.existCodigoSat(txt);
                if (!exist)
                {
                    MessageBox.Show(string.Format("El codigo sat '{0}' no es valido.", txt), "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                    t.Text = "";
                }
                else
                {
                    producto.DatosGenerales.CodigoProdServ = txt;
                }
            }
        }
        /// <summary>
        /// Only an explicit true result copies the chosen línea; cancelling or closing the dialog
        /// (false or null) changes nothing.
        /// </summary>
        private void searchLineaProducto_Click(object sender, RoutedEventArgs e)
        {
            DialogLinea dialoger = new DialogLinea();
            // Owner ties the dialog to the window that hosts this control.
            dialoger.Owner = Window.GetWindow(this);

            bool? result = dialoger.ShowDialog();
            if (result == true)
            {
                string script = dialoger.ItemSeleccionado.Linea;
                producto.DatosGenerales.Linea = script;
                txtLinea.Text = script;
            }
        }

        private void searchCodigoProdServ_Click(object sender, RoutedEventArgs e)
        {
            DialogCodigoProdServ dialoger = new DialogCodigoProdServ();
            dialoger.Owner = Window.GetWindow(this);

            bool? result = dialoger.ShowDialog();
            if (result == true)
            {
                string script = dialoger.ItemSeleccionado.Codigo;
                producto.DatosGenerales.CodigoProdServ = script;
                txtCodigoProdServ.Text = script;
            }
        }

        /// <summary>
        /// Setting clasificación to null and then to index 0 forces a selection change, so its
        /// handler writes item 0's Tag even if item 0 was already selected. The unit combos are
        /// cleared, but their handlers ignore a null selection, so the stored units survive.
        /// </summary>
        private void rbProducto_Checked(object sender, RoutedEventArgs e)
        {
            cbUnidadEntrada.SelectedItem = null;
            cbUnidadSalida.SelectedItem = null;
            cbClasificacionContable.SelectedItem = null;
            producto.DatosGenerales.Tipo = TipoProducto.Producto;
            cbClasificacionContable.SelectedIndex = 0;
            enabledTipoServicio(true);
        }

        /// <summary>
        /// Servicio picks fixed positions, 7 for both units and 3 for clasificación, and disables
        /// the inputs listed in enabledTipoServicio. These indices depend on the catalogue and item
        /// order staying as they are.
        /// </summary>
        private void rbServicio_Checked(object sender, RoutedEventArgs e)
        {
            cbUnidadEntrada.SelectedIndex = 7;
            cbUnidadSalida.SelectedIndex = 7;
            cbClasificacionContable.SelectedIndex = 3;
            producto.DatosGenerales.Tipo = TipoProducto.Servicio;
            enabledTipoServicio(false);
        }

        /// <summary>
        /// Toggles txtFactorEntreUnidades, txtUnidadDeEmpaque, txtControlAlmacen and
        /// cbClasificacionContable together: true for Producto, false for Servicio.
        /// </summary>
        private void enabledTipoServicio(bool isEnabled)
        {
            txtFactorEntreUnidades.IsEnabled = isEnabled;
            txtUnidadDeEmpaque.IsEnabled = isEnabled;
            txtControlAlmacen.IsEnabled = isEnabled;
            cbClasificacionContable.IsEnabled = isEnabled;
        }

        /// <summary>
        /// Stores the selected unit's Clave; a null selection is ignored so the stored value is
        /// kept.
        /// </summary>
        private void cbUnidadEntrada_Selected(object sender, RoutedEventArgs e)
        {
            if (cbUnidadEntrada.SelectedItem != null)
            {
                UnidadMedida u = cbUnidadEntrada.SelectedItem as UnidadMedida;
                producto.DatosGenerales.UnidadEntrada = u.Clave;
            }
        }

        private void cbUnidadSalida_Selected(object sender, RoutedEventArgs e)
        {
            if (cbUnidadSalida.SelectedItem == null)
            {
                return;
            }
            UnidadMedida u = cbUnidadSalida.SelectedItem as UnidadMedida;
            producto.DatosGenerales.UnidadSalida = u.Clave;
        }

        private void cbClasificacionContable_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem combo = cbClasificacionContable.SelectedItem as ComboBoxItem;
            if (combo != null)
            {
                // The stored code comes from the item's Tag, not from its displayed text.
                string clasificacion = combo.Tag.ToString();
                producto.DatosGenerales.ClasificacionContable = clasificacion;
                Console.WriteLine("Clasificacion contable: {0}", clasificacion);
            }
        }

        private void txtUnidadDeEmpaque_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selecting all on focus lets typing replace the whole previous value.
            txtUnidadDeEmpaque.SelectAll();
        }
    }
}

/*
 * Modal list of TipoVenta values from a TipoVentaController backed by MockTipoVentaRepository,
 * where the user picks one by double-clicking. The constructor keeps the client type and the
 * current sale type, and valid uses them to accept or reject the pick. An accepted pick is exposed
 * through the TipoVenta property with DialogResult true; Cancel returns false.
 */
using Controller.FaseII;
using Model.Abstract;
using Model.Entities;
using Model.Mock;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.CatalogoFacturacion
{
    /// <summary>
    /// Interaction logic for DialogTipoVenta.xaml
    /// </summary>
    public partial class DialogTipoVenta : Window
    {
        TipoVentaController controller;
        /// <summary>
        /// Decides which rule valid applies; may be null.
        /// </summary>
        TipoCliente tipoCliente;
        /// <summary>
        /// Current sale type; the pick is compared against it when the client is not PLANTA.
        /// </summary>
        TipoVenta tipoVenta;
        /// <summary>
        /// Set on every double-click with a selection, even a rejected one, so callers should read
        /// it only after ShowDialog returns true.
        /// </summary>
        public TipoVenta TipoVenta { get; set; }

        public DialogTipoVenta(TipoCliente tipoCliente, TipoVenta tipoVenta)
        {
            InitializeComponent();
            this.tipoCliente = tipoCliente;
            this.tipoVenta = tipoVenta;
            this.Loaded += DialogTipoCliente_Loaded;
        }

        private void DialogTipoCliente_Loaded(object sender, RoutedEventArgs e)
        {
            if (controller == null) controller = new TipoVentaController(new MockTipoVentaRepository());
            dgTiposVenta.ItemsSource = controller.getTipos();
        }

        private void dgTiposVenta_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking with no row selected does nothing.
            if(dgTiposVenta.SelectedItem != null)
            {
                TipoVenta = dgTiposVenta.SelectedItem as TipoVenta;
                if (valid(TipoVenta))
                {
                    DialogResult = true;
                }
                else
                {
                    MessageBox.Show("No puede seleccionar este tipo de venta para este cliente.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        private bool valid(TipoVenta tipoVentaSeleccionado)
        {
            bool valid = true;

            // The null-conditional with ?? false treats a null tipoCliente as not PLANTA; the
            // match is exact and case-sensitive.
            if (tipoCliente?.Descripcion.Equals("PLANTA") ?? false)
            {
                // PLANTA clients may choose only keys 1 or 4: picking key 4 passes, while picking
                // key 2 is rejected.
                if (tipoVentaSeleccionado.Clave != 1 && tipoVentaSeleccionado.Clave != 4) valid = false;
            }
            else
            {
                // Other clients must keep the current key; if tipoVenta is null, the lifted
                // comparison is true for any selected key with a value, so every pick is rejected.
                if (tipoVenta?.Clave != tipoVentaSeleccionado.Clave) valid = false;

            }

            return valid;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}

/*
 * Edits the ConfiguracionMultialmacen part of a shared Configuracion object. The constructor fills
 * the controls through refreshGUI right away, and each check box's Checked and Unchecked handlers
 * write the matching value back. ReplicacionAutomatica and MultialmacenActivado are stored as
 * integers, with 1 meaning on and 0 meaning off, while EsSucursal is a bool. The default warehouse
 * is picked through a modal selection dialog, which stores the chosen CVE_ALM and then refreshes
 * the display.
 */
using System.Windows;
using System.Windows.Controls;
using Model.Entities;

namespace Sylania.Configuracion
{
    /// <summary>
    /// Interaction logic for UCConfiguracionMultialmacen.xaml
    /// </summary>
    public partial class UCConfiguracionMultialmacen : UserControl
    {
        private Model.Entities.Configuracion configuracion;

        public UCConfiguracionMultialmacen(Model.Entities.Configuracion configuracion)
        {
            InitializeComponent();
            this.configuracion = configuracion;
            refreshGUI();
        }

        private void btnSelectedAlmacen_Click(object sender, RoutedEventArgs e)
        {
            Multialmacen.DialogSelectedMultialmacen dialog = new Multialmacen.DialogSelectedMultialmacen(false, false, null);
            // Setting the owner to the window that hosts this control keeps the dialog tied to
            // that window while it is open.
            dialog.Owner = Window.GetWindow(this);
            bool? result = dialog.ShowDialog();

            if (result == true)
            {
                ALMACENES almacenSeleccionado = dialog.AlmacenSeleccionado;
                // The warehouse is stored only by its CVE_ALM key; refreshGUI then shows the new
                // number in the text box.
                configuracion.ConfiguracionMultialmacen.AlmacenDefault = almacenSeleccionado.CVE_ALM;
                refreshGUI();
            }
        }

        /// <summary>
        /// Reads the configuration into the controls and is called again after any change made in
        /// code, so the display matches the model.
        /// </summary>
        private void refreshGUI() {
            txtNumeroAlmacen.Text = configuracion.ConfiguracionMultialmacen.AlmacenDefault.ToString();

            // Only the value 1 counts as checked. For example, a stored 2 shows as unchecked and
            // stays 2 until the user toggles the box, which writes 1 and then 0.
            if (configuracion.ConfiguracionMultialmacen.ReplicacionAutomatica == 1)
            {
                cbModoAutomatico.IsChecked = true;
            }
            else
            {
                cbModoAutomatico.IsChecked = false;
            }

            if (configuracion.ConfiguracionMultialmacen.MultialmacenActivado == 1)
            {
                cbMultialmacenActivado.IsChecked = true;
            }
            else
            {
                cbMultialmacenActivado.IsChecked = false;
            }

            cbEsSucursal.IsChecked = configuracion.ConfiguracionMultialmacen.EsSucursal;
        }

        private void cbModoAutomatico_Checked(object sender, RoutedEventArgs e)
        {
            configuracion.ConfiguracionMultialmacen.ReplicacionAutomatica = 1;
        }

        private void cbModoAutomatico_Unchecked(object sender, RoutedEventArgs e)
        {
            configuracion.ConfiguracionMultialmacen.ReplicacionAutomatica = 0;
        }

        private void cbMultialmacenActivado_Checked(object sender, RoutedEventArgs e)
        {
            configuracion.ConfiguracionMultialmacen.MultialmacenActivado = 1;
        }

        private void cbMultialmacenActivado_Unchecked(object sender, RoutedEventArgs e)
        {
            configuracion.ConfiguracionMultialmacen.MultialmacenActivado = 0;
        }

        private void cbEsSucursal_Checked(object sender, RoutedEventArgs e)
        {
            configuracion.ConfiguracionMultialmacen.EsSucursal = true;
        }

        private void cbEsSucursal_Unchecked(object sender, RoutedEventArgs e)
        {
            configuracion.ConfiguracionMultialmacen.EsSucursal = false;
        }
    }
}

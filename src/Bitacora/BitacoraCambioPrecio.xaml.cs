/*
 * Window that shows the log list and, from its button, opens the price-change form as a modal
 * child.
 */
using System.Windows;
using Sylania.CambioPrecio;

namespace Sylania.Bitacora
{
    /// <summary>
    /// Lógica de interacción para BitacoraCambioPrecio.xaml
    /// </summary>
    public partial class BitacoraCambioPrecio : Window
    {
        public BitacoraCambioPrecio()
        {
            InitializeComponent();
            this.Loaded += BitacoraCambioPrecio_Loaded;
        }

        void BitacoraCambioPrecio_Loaded(object sender, RoutedEventArgs e)
        {
            // The log control loads its rows itself when it is loaded.
            UCBitacora bitacora = new UCBitacora();
            gridBitacora.Children.Add(bitacora);
        }

        private void btnChangeOrder_Click(object sender, RoutedEventArgs e)
        {
            // The notice is modal, so the price-change form opens only after the user dismisses
            // it, and it then opens every time.
            MessageBox.Show("Pendiente de implementar...", "FENIX", MessageBoxButton.OK, MessageBoxImage.Error);
            CambioPrecio.CambioPrecio form = new CambioPrecio.CambioPrecio();
            form.Owner = this;
            form.ShowDialog();
        }
    }
}

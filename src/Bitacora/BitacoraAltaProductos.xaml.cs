/*
 * Window that shows the log list in a grid and opens the new-product form as a modal child.
 */
using System.Windows;
using Sylania.Alta;

namespace Sylania.Bitacora
{
    /// <summary>
    /// Lógica de interacción para BitacoraAltaProductos.xaml
    /// </summary>
    public partial class BitacoraAltaProductos : Window
    {
        public BitacoraAltaProductos()
        {
            InitializeComponent();
            this.Loaded += BitacoraAltaProuctos_Loaded;
         
        }

        void BitacoraAltaProuctos_Loaded(object sender, RoutedEventArgs e)
        {
            // Added on Loaded, so the control's own Loaded handler queries the log after the
            // window is up.
            UCBitacora bitacora = new UCBitacora();
            gridBitacora.Children.Add(bitacora);
        }

        private void btnAddProducto_Click(object sender, RoutedEventArgs e)
        {
            // Owned by this window and shown modally; on close, AltaForm returns focus to this
            // owner.
            AltaForm form = new AltaForm();
            form.Owner = this;
            form.ShowDialog();
        }
    }
}

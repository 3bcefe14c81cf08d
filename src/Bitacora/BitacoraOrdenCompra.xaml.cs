/*
 * Window that shows the log list and opens the purchase order form as a modal child.
 */
using System.Windows;
using Sylania.Orden;

namespace Sylania.Bitacora
{
    /// <summary>
    /// Lógica de interacción para BitacoraOrdenCompra.xaml
    /// </summary>
    public partial class BitacoraOrdenCompra : Window
    {
        public BitacoraOrdenCompra()
        {
            InitializeComponent();
            this.Loaded += BitacoraOrdenCompra_Loaded;
        }

        void BitacoraOrdenCompra_Loaded(object sender, RoutedEventArgs e)
        {
            // The log control fetches its rows in its own Loaded handler.
            UCBitacora bitacora = new UCBitacora();
            gridBitacora.Children.Add(bitacora);
        }

        private void btnAddOrden_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks here until the order form closes.
            OrdenCompra form = new OrdenCompra();
            form.Owner = this;
            form.ShowDialog();
        }
    }
}

/*
 * Shows a list of purchase orders in a grid and reports the user's accept or cancel choice as the
 * dialog result; the list is stored at construction and bound only once the window has loaded.
 */
using Model.Entities;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Sylania.CatalogoCompras
{
    /// <summary>
    /// Interaction logic for DialogMultiTotalOrdenCompra.xaml
    /// </summary>
    public partial class DialogMultiTotalOrdenCompra : Window
    {
        List<AltaOrdenCompraSae> ordenes;
        public DialogMultiTotalOrdenCompra(List<AltaOrdenCompraSae> ordenes)
        {
            InitializeComponent();
            this.ordenes = ordenes;
            Loaded += DialogTotalCompra_Loaded;
        }
        private void DialogTotalCompra_Loaded(object sender, RoutedEventArgs e)
        {
            dgOrdenes.ItemsSource = ordenes;
        }
       

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it and makes
            // ShowDialog return this value.
            DialogResult = true;
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}

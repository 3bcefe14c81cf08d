/*
 * Shows a received list of remission products in the dgPos grid; the list is kept in a field and
 * bound only once the window's Loaded event fires.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Model.Entities;

namespace Sylania.Zentedor
{
    public partial class ArsisVistaPreviaRemision : Window
    {
        private List<ProductoRemision> productos;

        public ArsisVistaPreviaRemision(List<ProductoRemision> productos)
        {
            InitializeComponent();
            this.productos = productos;

            this.Loaded += ArsisVistaPreviaRemision_Loaded;
        }

        private void ArsisVistaPreviaRemision_Loaded(object sender, RoutedEventArgs e)
        {
            this.dgPos.ItemsSource = this.productos;
        }
    }
}

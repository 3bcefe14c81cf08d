/*
 * Shows price-change products in a grid whose ItemsSource is replaced with the given list each
 * time reload is called.
 */
using Model.Entities;
using System.Collections.Generic;
using System.Windows.Controls;


namespace Sylania.CambioPrecio
{
    public partial class UCProductoCambioPrecio : UserControl
    {
        public UCProductoCambioPrecio()
        {
            InitializeComponent();
        }

        public void reload(List<ProductoCambioPrecio> productos)
        {
            productosCambioPrecio.ItemsSource = productos;
        }
    }
}

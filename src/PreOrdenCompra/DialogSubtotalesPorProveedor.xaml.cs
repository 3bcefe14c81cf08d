/*
 * Window that lists supplier subtotals in a grid, taking its rows from the Subtotales property.
 */
using Sylania.Helpers;
using Model.Entities;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Sylania.PreOrdenCompra
{
    /// <summary>
    /// Interaction logic for DialogSubtotalesPorProveedor.xaml
    /// </summary>
    public partial class DialogSubtotalesPorProveedor : Window
    {

        /// <summary>
        /// Must be set before the window loads; the grid reads it once in Loaded and does not see
        /// later reassignment.
        /// </summary>
        public List<SubtotalPorProveedor> Subtotales { get; set; }

        public DialogSubtotalesPorProveedor()
        {
            this.InitializeComponent();
            Loaded += DialogSubtotalesPorProveedor_Loaded;
        }

        private void DialogSubtotalesPorProveedor_Loaded(object sender, RoutedEventArgs e)
        {
            dgSubtotales.ItemsSource = this.Subtotales;
        }

    }
}

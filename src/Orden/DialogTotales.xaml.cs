/*
 * Modal window that shows the totals of the VmTotales passed in, bound through its DataContext.
 * The accept and cancel buttons only set DialogResult, so the caller reads ShowDialog's return
 * value.
 */
using DiezFenix.Porys.DataAccess;
using Model.Entities;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Orden
{
    /// <summary>
    /// Interaction logic for DialogTotales.xaml
    /// </summary>
    public partial class DialogTotales : Window
    {
        public DialogTotales(ViewModel.VmTotales totales)
        {
            InitializeComponent();

            this.DataContext = totales;
        }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}

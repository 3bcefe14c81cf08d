/*
 * Modal dialog for an AltaOrdenCompraSae that works like the return dialog: the order is the
 * binding source, txtSubtotal gets focus on load and the two buttons set DialogResult.
 */
using Model.Entities;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.CatalogoCompras
{
    /// <summary>
    /// Interaction logic for DialogTotalOrden.xaml
    /// </summary>
    public partial class DialogTotalOrden : Window
    {
        public DialogTotalOrden(AltaOrdenCompraSae orden)
        {
            InitializeComponent();

            this.Loaded += DialogTotalOrden_Loaded;
            this.DataContext = orden;
        }

        private void DialogTotalOrden_Loaded(object sender, RoutedEventArgs e)
        {
            txtSubtotal.Focus();
        }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            // On a window opened with ShowDialog, setting DialogResult closes it and makes
            // ShowDialog return this value.
            this.DialogResult = true;
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}

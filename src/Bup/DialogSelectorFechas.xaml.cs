/*
 * Modal dialog that uses one product row as its binding context and closes with a true
 * DialogResult when Aceptar is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using Model.Entities;

namespace Sylania.Bup
{
    public partial class DialogSelectorFechas : Window
    {
        public DialogSelectorFechas(BoletinUnico_Producto producto)
        {
            InitializeComponent();
            this.DataContext = producto;
        }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}

/*
 * Modal dialog that edits an AltaCompraDevolucionSae through data binding to the object passed in,
 * focuses txtSubtotal once shown and reports accept or cancel through DialogResult.
 */
using Model.Entities;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.CatalogoCompras
{
    /// <summary>
    /// Interaction logic for DialogTotalDevolucion.xaml
    /// </summary>
    public partial class DialogTotalDevolucion : Window
    {
        public DialogTotalDevolucion(AltaCompraDevolucionSae devolucion)
        {
            InitializeComponent();
            this.DataContext = devolucion;

            // Focus is set in Loaded because the text box cannot take keyboard focus before the
            // window is shown.
            this.Loaded += DialogTotalDevolucion_Loaded;
        }

        private void DialogTotalDevolucion_Loaded(object sender, RoutedEventArgs e)
        {
            txtSubtotal.Focus();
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

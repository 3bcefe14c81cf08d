/*
 * Window that shows an error text passed by the caller. The constructor stores the text, and the
 * Loaded handler copies it into txtErrores.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Zentedor
{
    /// <summary>
    /// Interaction logic for RegistrosNormalizados.xaml
    /// </summary>
    public partial class RegistrosNormalizados : Window
    {
        private string errores;

        public RegistrosNormalizados(string errores)
        {
            InitializeComponent();
            this.errores = errores;
            Loaded += RegistrosNormalizados_Loaded;
        }

        private void RegistrosNormalizados_Loaded(object sender, RoutedEventArgs e)
        {
            txtErrores.Text = errores;
        }
    }
}

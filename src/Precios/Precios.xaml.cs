/*
 * Window with no logic beyond InitializeComponent; the accept button closes it with DialogResult
 * true.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Precios
{
    /// <summary>
    /// Interaction logic for Precios.xaml
    /// </summary>
    public partial class Precios : Window
    {
        public Precios()
        {
            InitializeComponent();
        }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}

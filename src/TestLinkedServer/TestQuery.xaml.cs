/*
 * A test window whose button builds the remote inventory updater with a null argument, calls its
 * counter method once, and shows the returned number or an error text in a message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.TestLinkedServer
{
    /// <summary>
    /// Lógica de interacción para TestQuery.xaml
    /// </summary>
    public partial class TestQuery : Window
    {
        public TestQuery()
        {
            InitializeComponent();
        }

        private void btnTest_Click(object sender, RoutedEventArgs e)
        {
            Model.Concrete.SqlRemoteUpdaterExistenciasInventario testLinkedServer = new Model.Concrete.SqlRemoteUpdaterExistenciasInventario(null);
            int? result = testLinkedServer.counter();

            String messageShow = "Error: No se obtuvo ningun parametro de salida.";
            // A null result keeps the default error text; any value, including 0, is shown, e.g. 7
            // gives "Result: 7.".
            if (result != null)
            {
                messageShow = String.Format("Result: {0}.", result);
            }

            MessageBox.Show(messageShow, "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
        }

    }
}

/*
 * Code-behind for the LogoutBar user control; its constructor only loads the XAML markup, and
 * nothing else is wired up.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Dashboard
{
    /// <summary>
    /// Lógica de interacción para LogoutBar.xaml
    /// </summary>
    public partial class LogoutBar : UserControl
    {
        public LogoutBar()
        {
            InitializeComponent();
        }

        private void btnLogout_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}

/*
 * Hosts the multi-screen dashboard window. On load it shows a placeholder dashboard, then blurs
 * the window and opens a modal login. The login's Tag decides which dashboard control replaces the
 * grid contents. refreshContent reruns the same login path, and closing the window ends the whole
 * process.
 */
using Sylania.Login;
using System;
using System.Windows;
using System.Windows.Controls;
namespace Sylania.Dashboard
{
    /// <summary>
    /// Lógica de interacción para DashboardMultiScreen.xaml
    /// </summary>
    public partial class DashboardMultiScreen : Window
    {

        public DashboardMultiScreen()
        {
            InitializeComponent();
            Loaded += DashboardMultiScreen_Loaded;
            this.Closing += DashboardMultiScreen_Closing;
        }

        private void DashboardMultiScreen_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Environment.Exit ends the process with code 0, so closing this window terminates
                // the application rather than only this window.
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error: {ex}");
            }
        }

        private void DashboardMultiScreen_Loaded(object sender, RoutedEventArgs e)
        {
            mainGrid.Children.Add(new UCDashboard());
            showLogin();
        }

        /// <summary>
        /// If the login is cancelled or fails, the blur stays visible and the current grid content
        /// remains behind it. On success, the Tag values 1 to 4 select the Sucursal, Cedis,
        /// Consolidado or Administrador dashboard, each built with IsLogin set to true.
        /// </summary>
        private void showLogin()
        {
            borderBlur.Visibility = System.Windows.Visibility.Visible;
            LoginMultiscreen login = new LoginMultiscreen();
            login.Owner = this;
            if (login.ShowDialog() == true)
            {
                borderBlur.Visibility = System.Windows.Visibility.Hidden;
                // The cast unboxes Tag, so it throws if the login window left Tag null or stored
                // something other than an int.
                int selectedTag = (Int32)login.Tag;
                mainGrid.Children.Clear();
                UserControl child = null;
                switch (selectedTag)
                {
                    case 1:
                        child = new UCDashboardSucursal() { IsLogin = true };
                        break;
                    case 2:
                        child = new UCDashboardCedis() { IsLogin = true };
                        break;
                    case 3:
                        child = new UCDashboardConsolidado() { IsLogin = true };
                        break;
                    case 4:
                        child = new UCDashboardAdministrador() { IsLogin = true };
                        break;
                }
                mainGrid.Children.Add(child);
            }
        }


        public void refreshContent()
        {
            showLogin();
        }
    }
}

/*
 * A navigation window that opens on the LoginValidation page, so the login steps then run as pages
 * inside this one window. Its Closing handler never sets Cancel, so the window can always close.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Sylania.Login {
    /// <summary>
    /// Interaction logic for LoginMultiscreen.xaml
    /// </summary>
    public partial class LoginMultiscreen : NavigationWindow {
        public LoginMultiscreen() {
            InitializeComponent();
            NavigationService.Navigate(new LoginValidation());
            this.Closing +=new System.ComponentModel.CancelEventHandler(LoginMultiscreen_Closing);
        }

        void LoginMultiscreen_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            try { 
                
            } catch (Exception ex) {
                MessageBox.Show("ex: " + ex, "Fenix", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        
    }
}

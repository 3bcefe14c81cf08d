/*
 * Hosts usrCtrlMain inside this window. After the window loads, Globals.Init(1) runs, and then the
 * user control is created, sized, loaded and added to gridPrincipal. Any exception in that
 * sequence is shown in a message box, and the control is then not added.
 */
using DiezFenix.Porys.DataAccess;
using DiezFenix.Porys.UI;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Porys
{
    /// <summary>
    /// Interaction logic for HostPorys.xaml
    /// </summary>
    public partial class HostPorys : Window
    {
        public HostPorys()
        {
            InitializeComponent();

            this.Loaded += HostPorys_Loaded;
        }

        void HostPorys_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Runs before the user control is created, so whatever it sets up is in place for
                // usrCtrlMain and its Load call.
                Globals.Init(1);
                usrCtrlMain _UCMain = new usrCtrlMain();
                // Leaves a margin inside the window: an 800 x 600 window gives a 780 x 480
                // control.
                _UCMain.Width = this.Width - 20;
                _UCMain.Height = this.Height - 120;
                _UCMain.Load();
                gridPrincipal.Children.Add(_UCMain);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }

}

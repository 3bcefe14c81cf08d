/*
 * Builds the dashboard window at startup, hooks one key-down handler for the whole application,
 * sets the window title and shows the window. The two class handlers run
 * GlobalEvents.Control_KeyDown for every TextBox and DatePicker, including those in windows opened
 * later. Any exception during startup is shown in a message box, and Show is then skipped.
 */
using Sylania.Dashboard;
using Sylania.Helpers;
using Model.Concrete;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania
{
    public partial class App : Application
    {
        private void App_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                // The window is assigned first because setDateCompile writes the title of whatever
                // MainWindow holds.
                MainWindow = prepareDashboard();
                EventManager.RegisterClassHandler(typeof(TextBox), UIElement.KeyDownEvent, new KeyEventHandler(GlobalEvents.Control_KeyDown));
                EventManager.RegisterClassHandler(typeof(DatePicker), UIElement.KeyDownEvent, new KeyEventHandler(GlobalEvents.Control_KeyDown));
                setDateCompile();
                MainWindow.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex);
            }
        }

        private void setDateCompile()
        {
            DateTime dateUpdate = new DateTime(2019, 1, 7, 13, 13, 13);
            MainWindow.Title = string.Format("Fenix ERP - Comercial Ejemplo  - Versión 2.0.0.0 - Fecha de creación: {0}", dateUpdate);
        }

        /// <summary>
        /// Merges a theme resource dictionary into the application resources only when
        /// AppConfig.IsOld_OS is true; a load failure is shown as a warning instead of stopping the
        /// app.
        /// </summary>
        private void setTheme()
        {
            try
            {
                if (AppConfig.IsOld_OS)
                {
                    Uri uri = new Uri("/PresentationFramework.Aero;V4.0.0.0;31bf3856ad364e35;component/themes/aero.normalcolor.xaml", UriKind.Relative);
                    Resources.MergedDictionaries.Add(LoadComponent(uri) as ResourceDictionary);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Sets both the culture and the UI culture of the calling thread only, which changes how
        /// dates and numbers are formatted and parsed on that thread.
        /// </summary>
        private void setRegion()
        {
            System.Globalization.CultureInfo dateInfoCulture = new System.Globalization.CultureInfo("es-MX");
            System.Threading.Thread.CurrentThread.CurrentCulture = dateInfoCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = dateInfoCulture;
        }

        private Window prepareDashboard()
        {
            DashboardMultiScreen dashboard = new DashboardMultiScreen();
            return dashboard;
        }
    }
}

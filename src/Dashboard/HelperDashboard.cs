/*
 * Opens a module window over the dashboard only when the signed-in user holds the permission whose
 * id is in the clicked button's Tag, or when the caller forces it. show and showDialog share the
 * same owner, taskbar, maximized and centering setup and differ only in whether the call returns
 * at once or waits for the window to close. Both pass the tag text to isUserValid, which reads the
 * user from the shared session.
 */
using Model.Entities;
using System;
using System.Windows;
using System.Windows.Controls;
using static Sylania.ViewModel.SingletonSession;

namespace Sylania.Dashboard
{
    public class HelperDashboard
    {

        public static void show(ContentControl parent, Window dialog, Button btn = null, Boolean openAlways = false)
        {
            try
            {
                // With no button or no Tag the text is "-1". Any exception thrown while opening
                // ends in an error message box.
                if (isUserValid(btn?.Tag?.ToString() ?? "-1", openAlways))
                {
                    dialog.Owner = Window.GetWindow(parent);
                    dialog.ShowInTaskbar = true;
                    dialog.WindowState = WindowState.Maximized;
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    dialog.Show();
                }
                else
                {
                    MessageBox.Show("El usuario no tiene permisos para acceder a este modulo", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            catch (Exception ex) { MessageBox.Show($"Error: {ex}", "Sylania", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        public static void showDialog(ContentControl parent, Window dialog, Button btn = null, Boolean openAlways = false)
        {
            try
            {
                if (isUserValid(btn?.Tag?.ToString() ?? "-1", openAlways))
                {
                    dialog.Owner = Window.GetWindow(parent);
                    dialog.ShowInTaskbar = true;
                    dialog.WindowState = WindowState.Maximized;
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    // Blocks until the window is closed, unlike show above.
                    dialog.ShowDialog();
                }
                else
                {
                    MessageBox.Show("El usuario no tiene permisos para acceder a este modulo", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            catch (Exception ex) { MessageBox.Show($"Error: {ex}", "Sylania", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        private static Boolean isUserValid(String strTag, Boolean openAlways)
        {
            var permissionId = -1;
            // For text that is not an integer, TryParse returns false and sets permissionId to 0.
            // So a Tag "abc" checks permission 0, while a Tag "12" checks 12.
            var validParserInt = int.TryParse(strTag.ToString() ?? "-1", out permissionId);
            Usuario user = Sylania.ViewModel.SingletonSession.Usuario;
            // With no signed-in user this yields false, unless openAlways lets the window open
            // anyway.
            var result = (user?.HasPermission(permissionId) ?? false) || openAlways;
            return result;
        }
    }
}

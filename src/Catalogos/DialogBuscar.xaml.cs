/*
 * A small modal dialog asks for text to search. The caller shows it with ShowDialog, checks for a
 * true result and reads StringToSearch. Pressing Enter in the text box works like the accept
 * button, and an optional label changes both the prompt and the title.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.Catalogos
{
    public partial class DialogBuscar : Window
    {
        public DialogBuscar(string label="")
        {
            InitializeComponent();

            // Example: the label "RFC:" sets the prompt to "RFC:" and the title to "Busqueda por
            // RFC". An empty label keeps the XAML defaults.
            if (!string.IsNullOrEmpty(label))
            {
                txtLabel.Text = label;
                this.Title = String.Format("Busqueda por {0}",label.Replace(":", ""));
            }

            this.Loaded += DialogBuscar_Loaded;
        }

        void DialogBuscar_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is set on Loaded so the user can type right away.
            txtSearch.Focus();
        }

        /// <summary>
        /// Regresa el valor de la busqueda.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSuccess_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window and makes ShowDialog return this value.
            this.DialogResult = true;
        }

        /// <summary>
        /// Cancela la busqueda.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        #region "Properties"
        public string StringToSearch
        {
            get { return this.txtSearch.Text; }
        }
        #endregion

        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Marking the key as handled stops further processing of Enter before the dialog
                // accepts.
                e.Handled = true;
                btnSuccess_Click(this, e);
            }
        }
    }
}

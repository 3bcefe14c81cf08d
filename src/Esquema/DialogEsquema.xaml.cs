/*
 * Lets the user pick one Esquema from a grid. On load it lists every scheme returned by
 * EsquemaController. Pressing Enter in the search box replaces the list with controller.filter
 * results. Aceptar stores the selected row in ItemSeleccionado and closes with DialogResult true,
 * so ItemSeleccionado is set only when the dialog ends with true.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Model.Concrete;
using Controller;


namespace Sylania.Esquema
{
    /// <summary>
    /// Interaction logic for DialogEsquema.xaml
    /// </summary>
    public partial class DialogEsquema : Window
    {
        private EsquemaController controller;
        public Model.Entities.Esquema ItemSeleccionado { get; set; }

        public DialogEsquema()
        {
            InitializeComponent();

            this.Loaded += DialogEsquema_Loaded;
        }

        //---------
        private void DialogEsquema_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The controller is built on the first load; the Enter filter handler relies on it
                // already existing.
                if (controller == null)
                {
                    controller = new EsquemaController(new SqlEsquemaRepository());
                }

                IEnumerable<Model.Entities.Esquema> esquemas = controller.getEsquema();

                refrehsDataGrid(esquemas);
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            
        }


        #region Eventos

        //---------
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                TextBox txtbox = sender as TextBox;
                String filtro = txtbox.Text;

                // Only Enter triggers a query, using the box's text as it stands at that key
                // press.
                if (e.Key == Key.Return)
                {
                    IEnumerable<Model.Entities.Esquema> esquemas = controller.filter(filtro);

                    refrehsDataGrid(esquemas);
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(String.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        //---------
        private void refrehsDataGrid(IEnumerable<Model.Entities.Esquema> esquemas)
        {
            // Clearing ItemsSource first forces the grid to rebuild even when the same collection
            // is assigned again.
            datagridLineas.ItemsSource = null;
            datagridLineas.ItemsSource = esquemas;
        }

        //---------
        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (datagridLineas.SelectedItem == null)
                {
                    MessageBox.Show("Seleccione un elemento para realizar esta acción.", "SYLANIA", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    ItemSeleccionado = datagridLineas.SelectedItem as Model.Entities.Esquema;

                    // Setting DialogResult closes a dialog opened with ShowDialog and makes that
                    // call return true. If the window was not shown modally this throws, and the
                    // catch below reports it.
                    DialogResult = true;
                }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(String.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
                }
        }

        //---------
        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            // Cancel closes with false and leaves ItemSeleccionado untouched.
            DialogResult = false;
        }

        #endregion
    }
}

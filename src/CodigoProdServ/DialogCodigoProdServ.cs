/*
 * Dialog that lists codes from a SQL-backed controller and lets the user pick one. Typing in the
 * search box and pressing Enter replaces the grid contents with the controller's filtered results.
 * Aceptar stores the selected row in ItemSeleccionado and closes with DialogResult true, and
 * Cancelar closes with false. The controller is created on Loaded, so the filter handler depends
 * on Loaded having run first, and every failure is reported in a message box.
 */
using Controller;
using Model;
using Model.Abstract;
using Model.Concrete;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.CodigoProdServ
{
    public partial class DialogCodigoProdServ
    {
        #region Miembros

        /// <summary>
        /// Created lazily on the first Loaded event and reused afterwards; it stays null until
        /// then.
        /// </summary>
        private CodigoProdServController controller;

        #endregion Miembros

        #region Propiedades

        /// <summary>
        /// Set only when Aceptar is pressed with a row selected, so callers should read it after
        /// ShowDialog returns true.
        /// </summary>
        public Model.Entities.CodigoProdServ ItemSeleccionado { get; set; }

        #endregion Propiedades

        #region Construcor

        public DialogCodigoProdServ()
        {
            InitializeComponent();
            this.Loaded += DialogLinea_Loaded;
        }

        #endregion Construcor

        #region Eventos

        private void DialogLinea_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can be raised more than once; this check keeps the same controller, while
                // the list is still reloaded on every Loaded.
                if (controller == null)
                {
                    controller = new CodigoProdServController(new SqlCodigoProdServRepository());
                }
                IEnumerable<Model.Entities.CodigoProdServ> codigos = controller.getCodigos();
                refrehsDataGrid(codigos);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}",ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void TextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                TextBox textBox = sender as TextBox;
                string value = textBox.Text;
                // Only Enter runs the filter with the box's current text; all other keys fall
                // through without changing the grid.
                if (e.Key == Key.Return)
                {
                    IEnumerable<Model.Entities.CodigoProdServ> codigos = controller.filter(value);
                    refrehsDataGrid(codigos);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void refrehsDataGrid(IEnumerable<Model.Entities.CodigoProdServ> codigos)
        {
            // Clearing ItemsSource first forces the grid to rebind even when the same enumerable
            // instance is passed in again.
            datagridLineas.ItemsSource = null;
            datagridLineas.ItemsSource = codigos;
        }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With nothing selected, the dialog stays open and only a warning is shown.
                if (datagridLineas.SelectedItem == null)
                {
                    MessageBox.Show("Seleccione un elemento para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                else
                {
                    // The as cast yields null if the selected row is not of this type, and the
                    // dialog would still close with true.
                    ItemSeleccionado = datagridLineas.SelectedItem as Model.Entities.CodigoProdServ;
                    this.DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling leaves ItemSeleccionado at whatever value it already had.
            this.DialogResult = false;
        }

        #endregion Eventos
    }
}

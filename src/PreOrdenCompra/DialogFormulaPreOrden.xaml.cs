/*
 * Dialog that shows a FormulaPreOrden passed in by the caller and closes with Aceptar or Cancelar,
 * giving the caller a true or false result.
 */
using Sylania.CatalogoCompras;
using Model.Entities;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.PreOrdenCompra
{
    /// <summary>
    /// Interaction logic for DialogFormulaPreOrden.xaml
    /// </summary>
    public partial class DialogFormulaPreOrden : Window
    {

        private FormulaPreOrden formula;
        public DialogFormulaPreOrden(FormulaPreOrden formula)
        {
            InitializeComponent();
            this.formula = formula;
            this.Loaded += DialogFormulaPreOrden_Loaded;
        }

        private void DialogFormulaPreOrden_Loaded(object sender, RoutedEventArgs e)
        {
            // Binding the caller's own formula object, not a copy, so any edits made through
            // bindings land on it.
            this.DataContext = formula;
            dpFrom.Focus();
        }
        #region eventHandler
        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and makes ShowDialog
            // return this value.
            DialogResult = true;
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
        #endregion
    }
}

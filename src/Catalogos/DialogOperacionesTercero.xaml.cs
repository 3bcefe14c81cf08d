/*
 * Lists OPER_TERCERO rows for one operation type and returns the row the user double-clicks. The
 * type passed to the constructor is stored until the window loads. At that point the controller is
 * created and the getOperaciones result for that type fills the grid. A double-click stores the
 * row in operTercero and closes with true, and Cancel closes with false.
 */
using Controller;
using Model.Concrete;
using Model.Entities;
using System.Windows;
using System.Windows.Input;

namespace Sylania.Catalogos
{
    /// <summary>
    /// Lógica de interacción para DialogOperacionesTercero.xaml
    /// </summary>
    public partial class DialogOperacionesTercero : Window
    {
        public OPER_TERCERO operTercero { get; set; }
        OperacionesTerceroController controller;
        /// <summary>
        /// Operation-type filter, fixed at construction and read only when the window loads.
        /// </summary>
        int tipoOperacion;
        public DialogOperacionesTercero(int tipoOperacion)
        {
            InitializeComponent();
            this.tipoOperacion = tipoOperacion;
            this.Loaded += DialogOperacionesTecero_Loaded;
        }

        private void DialogOperacionesTecero_Loaded(object sender, RoutedEventArgs e)
        {
            if (controller == null)
            {
                controller = new OperacionesTerceroController(new SqlOPER_TERCERORepository());
            }
            dgOperacionesTercero.ItemsSource = controller.getOperaciones(tipoOperacion);
        }

        private void dgOperacionesTercero_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgOperacionesTercero.SelectedItem != null)
            {
                operTercero = dgOperacionesTercero.SelectedItem as OPER_TERCERO;
                DialogResult = true;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }


}

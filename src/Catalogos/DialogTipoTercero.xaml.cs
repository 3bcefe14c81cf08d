/*
 * Lists TIPO_TERCERO rows from a controller over an SQL repository once the window has loaded. The
 * row the user double-clicks is returned in TipoTercero with a true result. Cancel returns false
 * and leaves TipoTercero unset.
 */
using Controller;
using Model.Concrete;
using Model.Entities;
using System.Windows;
using System.Windows.Input;

namespace Sylania.Catalogos
{
    /// <summary>
    /// Lógica de interacción para DialogTipoTercero.xaml
    /// </summary>
    public partial class DialogTipoTercero : Window
    {
        public TIPO_TERCERO TipoTercero { get; set; }
        TipoTerceroController controller;
        public DialogTipoTercero()
        {
            InitializeComponent();
            this.Loaded += DialogTipoCliente_Loaded;
        }

        /// <summary>
        /// The grid name dgTiposCliente comes from this dialog's XAML, so renaming it needs a
        /// matching change there.
        /// </summary>
        private void DialogTipoCliente_Loaded(object sender, RoutedEventArgs e)
        {
            if (controller == null)
            {
                controller = new TipoTerceroController(new SqlTIPO_TERCERORepository());
            }
            dgTiposCliente.ItemsSource = controller.getTipos();
        }

        private void dgTiposCliente_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgTiposCliente.SelectedItem != null)
            {
                // A row that is not a TIPO_TERCERO leaves the property null, yet the dialog still
                // closes with true.
                TipoTercero = dgTiposCliente.SelectedItem as TIPO_TERCERO;
                DialogResult = true;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }


}

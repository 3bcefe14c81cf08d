/*
 * Modal editor for an observation's text. showDialogObservacion loads the observation's Content
 * into the text box and opens the dialog owned by the parent. The text is written back into the
 * observation only if the dialog closes with DialogResult true, which happens on the accept button
 * or on Return in the text box. Cancelling leaves Content unchanged and returns false.
 */
using Model.Entities;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.Orden
{
    /// <summary>
    /// Interaction logic for DialogObservaciones.xaml
    /// </summary>
    public partial class DialogObservaciones : Window
    {
        public DialogObservaciones()
        {
            InitializeComponent();

            // Focus is set once the window has loaded, so the text box can take keyboard focus as
            // soon as the dialog appears.
            this.Loaded += DialogObservaciones_Loaded;
        }

        private void DialogObservaciones_Loaded(object sender, RoutedEventArgs e)
        {
            txtObservaciones.Focus();
        }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            this.Observacion = txtObservaciones.Text;
            this.DialogResult = true;
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        public string Observacion { get; set; }

        /// <summary>
        /// observacion is dereferenced right away, so it must not be null; the return value tells
        /// the caller whether Content was replaced.
        /// </summary>
        public static bool showDialogObservacion(Observacion observacion, Window parent)
        {
            DialogObservaciones dialog = new DialogObservaciones();
            dialog.txtObservaciones.Text = observacion.Content;
            dialog.Owner = parent;

            if (dialog.ShowDialog() == true)
            {
                observacion.Content = dialog.Observacion;
                return true;
            }

            return false;
        }

        private void txtObservaciones_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // PreviewKeyDown sees Return before the text box does. Marking it handled keeps the
            // key from reaching the box, and setting DialogResult closes the dialog as if accept
            // had been clicked.
            if (e.Key == Key.Return)
            {
                this.Observacion = txtObservaciones.Text;
                e.Handled = true;
                this.DialogResult = true;
            }
        }
    }
}

/*
 * Shows the given report rows, each converted to BupVistaPrevia, in a grid and records whether the
 * user accepts them. The constructor fills RegistrosSeleccionados and binds it, and the caller
 * reads that list after ShowDialog returns true.
 */
using Model.Entities;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Multialmacen
{
    /// <summary>
    /// Lógica de interacción para DialogPreviewBup.xaml
    /// </summary>
    public partial class DialogPreviewBup : Window
    {
        public DialogPreviewBup( List<RegistroReporteMultialmacen> listaActual )
        {
            InitializeComponent();
            RegistrosSeleccionados = new List<BupVistaPrevia>();
            create( listaActual );
            // Bound after filling; a plain List raises no change notifications, so rows added
            // later would not appear in the grid.
            dgPreview.ItemsSource = RegistrosSeleccionados;
        }

        private void create(List<RegistroReporteMultialmacen> listaActual)
        {
            foreach ( var item in listaActual )
            {
                BupVistaPrevia obj = BupVistaPrevia.getFrom( item );
                RegistrosSeleccionados.Add( obj );
            }
        }

        private void btnAceptar_Click( object sender, RoutedEventArgs e )
        {
            // Setting DialogResult closes the window and becomes the return value of ShowDialog.
            DialogResult = true;
        }

        private void btnCancelar_Click( object sender, RoutedEventArgs e )
        {
            DialogResult = false;
        }

        public List<BupVistaPrevia> RegistrosSeleccionados { get; set; }
    }
}

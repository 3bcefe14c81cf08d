/*
 * Lets the user choose or type a supplier name in an editable combo box. Its items are the given
 * names, trimmed and upper-cased. The chosen value is exposed as ProveedorSeleccionado, which
 * raises PropertyChanged for bindings, because the window becomes its own DataContext on load.
 * Accept or cancel sets DialogResult for the caller of ShowDialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Multialmacen
{
    /// <summary>
    /// Lógica de interacción para DialogSelectedProveedor.xaml
    /// </summary>
    public partial class DialogSelectedProveedor : Window, INotifyPropertyChanged
    {
        private string proveedorSeleccionado;

        public DialogSelectedProveedor( string[] proveedores )
        {
            InitializeComponent();
            this.Loaded += DialogSelectedProveedor_Loaded;

            ProveedoresSinFormato = proveedores.ToList();
            // For example " abc " becomes "ABC"; a null entry stays null because of the ?.
            // operator, and a null array throws here.
            ProveedoresConFormato = proveedores.Select( p => p?.Trim().ToUpper() ).ToList();
        }

        private void DialogSelectedProveedor_Loaded( object sender, RoutedEventArgs e )
        {
            // The editable text box exists only once the template is applied, which is why this
            // runs in Loaded and not in the constructor; upper-casing typed text keeps it matching
            // the formatted items.
            var textbox = cbProveedor.Template.FindName( "PART_EditableTextBox", cbProveedor ) as TextBox;
            textbox.CharacterCasing = CharacterCasing.Upper;

            
            cbProveedor.ItemsSource = this.ProveedoresConFormato;
            // Pointing DataContext at the window itself lets XAML bindings reach
            // ProveedorSeleccionado.
            this.DataContext = this;
        }

        private void btnSuccess_Click( object sender, RoutedEventArgs e )
        {
            DialogResult = true;
        }

        private void btnCancel_Click( object sender, RoutedEventArgs e )
        {
            DialogResult = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void notify( string propName )
        {
            if ( this.PropertyChanged != null )
            {
                this.PropertyChanged( this, new PropertyChangedEventArgs( propName ) );
            }
        }


        public string ProveedorSeleccionado
        {
            get
            {
                return proveedorSeleccionado;
            }
            set
            {
                // Strings compare by value, so setting the same text again raises no notification.
                if ( value != this.proveedorSeleccionado )
                {
                    this.proveedorSeleccionado = value;
                    notify( "ProveedorSeleccionado" );
                }
            }
        }

        private List<string> ProveedoresConFormato { get; set; }
        private List<string> ProveedoresSinFormato { get; set; }
    }
}

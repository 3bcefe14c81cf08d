/*
 * User control that lists log records from a BitacoraController over SqlBitacoraRepository and, on
 * a double-click, records the chosen row's ClavePrincipal in Clave.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Controller;
using Model.Abstract;
using Model.Concrete;
using Model.Entities;

namespace Sylania.Bitacora
{
    /// <summary>
    /// Lógica de interacción para UCBitacora.xaml
    /// </summary>
    public partial class UCBitacora : UserControl
    {
        private BitacoraController controller;
        public UCBitacora()
        {
            InitializeComponent();
            this.Loaded += UCBitacora_Loaded;
        }

        private void UCBitacora_Loaded(object sender, RoutedEventArgs e)
        {
            // The controller and repository are created when the control loads, and the grid is
            // bound once to what getRegistros returns.
            controller = new BitacoraController(new SqlBitacoraRepository());
            datagridRegistros.ItemsSource = controller.getRegistros();
        }

        private void datagridRegistros_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click with no row selected leaves Clave unchanged.
            if (datagridRegistros.SelectedItem != null)
            {
                var row = datagridRegistros.SelectedItem as RegistroBitacora;
                Clave = row.ClavePrincipal;
            }        
        }

        /// <summary>
        /// Holds the key of the last double-clicked row and stays null until one is picked.
        /// </summary>
        public string Clave
        {
            get;
            set;
        }
    }
}

/*
 * Lets the user pick warehouses from the list the controller returns, either one or several. An
 * option preselects all of them and locks the list for automatic replication. Each Loaded event
 * clears earlier results and reloads the list. Accept rejects a first choice that is on the
 * exclusion list; otherwise it fills AlmacenSeleccionado with that item and AlmacenesSeleccionados
 * with every selected item. DialogResult is set only while the thread is modal, so a non-modal
 * host reads the results through the properties.
 */
using Controller.FaseII;
using Model.ConcreteSae7;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Multialmacen
{
    /// <summary>
    /// Lógica de interacción para DialogSelectedMultialmacen.xaml
    /// </summary>
    public partial class DialogSelectedMultialmacen : Window
    {
        private SelectedMultialmacenController controller;
        private bool seleccionMultiple;
        private bool replicacionAutomatica;
        /// <summary>
        /// Warehouse codes (CVE_ALM) that cannot be chosen; null means no exclusions.
        /// </summary>
        private int[] almacenesExcluidos;

        public DialogSelectedMultialmacen( bool seleccionMultiple = false, bool replicacionAutomatica = false, int[] almacenesExcluidos = null)
        {
            InitializeComponent();
            this.seleccionMultiple = seleccionMultiple;
            this.replicacionAutomatica = replicacionAutomatica;
            this.almacenesExcluidos = almacenesExcluidos;
            this.Loaded += DialogSelectedMultialmacen_Loaded;
        }

        private void DialogSelectedMultialmacen_Loaded( object sender, RoutedEventArgs e )
        {
            // Clearing here means reloading the window leaves no results from an earlier display.
            AlmacenSeleccionado = null;
            AlmacenesSeleccionados = null;
            if (controller == null)
            {
                // Created once and reused on later Loaded events.
                controller = new SelectedMultialmacenController( new SqlALMACENESRepository() );
            }

            lbSelectorAlmacen.ItemsSource = controller.getAlmacenes().ToList();
            if ( seleccionMultiple )
            {
                lbSelectorAlmacen.SelectionMode = SelectionMode.Multiple;
            }

            if ( replicacionAutomatica )
            {
                // ListBox.SelectAll throws when SelectionMode is Single, so replicacionAutomatica
                // works only together with seleccionMultiple; disabling the list keeps the full
                // selection fixed.
                lbSelectorAlmacen.SelectAll();
                lbSelectorAlmacen.IsEnabled = false;
            }
        }

        private void btnAceptar_Click( object sender, RoutedEventArgs e )
        {
            if ( lbSelectorAlmacen.SelectedItem != null )
            {
                AlmacenesSeleccionados = new List<ALMACENES>();
                AlmacenSeleccionado = lbSelectorAlmacen.SelectedItem as ALMACENES;

                // The check covers SelectedItem, the first selected warehouse; on rejection the
                // dialog stays open.
                if (almacenesExcluidos?.Contains(AlmacenSeleccionado.CVE_ALM) == true)
                {
                    MessageBox.Show( "No puede seleccionar este almacén", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation );
                    return;
                }


                foreach ( var item in lbSelectorAlmacen.SelectedItems )
                {
                    AlmacenesSeleccionados.Add( (ALMACENES)item );
                }

                // Setting DialogResult on a window not shown through ShowDialog throws
                // InvalidOperationException, hence this guard.
                if ( System.Windows.Interop.ComponentDispatcher.IsThreadModal )
                {
                    DialogResult = true;
                }
                
            }
            else
            {
                MessageBox.Show( "Seleccione un elemento para continuar", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation );
            }
        }

        private void btnCancelar_Click( object sender, RoutedEventArgs e )
        {
            // Only the single selection is cleared; AlmacenesSeleccionados keeps whatever it held
            // before.
            AlmacenSeleccionado = null;
            if ( System.Windows.Interop.ComponentDispatcher.IsThreadModal )
            {
                DialogResult = false;
            }
        }

        public ALMACENES AlmacenSeleccionado { get; internal set; }
        public List<ALMACENES> AlmacenesSeleccionados { get; internal set; }
    }
}

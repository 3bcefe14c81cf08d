/*
 * Loads the product change rows recorded since a chosen date and pairs each one with its
 * replication history for display in a grid. The user can process one row by double-clicking it,
 * or every loaded row at once. The controller is built on first load from three SQL repositories.
 * vmRegistros holds the grid's view models and is what both processing handlers read. After any
 * processing, refreshDataGrid rebuilds it so that each row's history is fetched again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Model.Entities;
using Controller;
using Model.Concrete;
using Sylania.ViewModel;

namespace Sylania.Replica
{
    /// <summary>
    /// Interaction logic for ReplicaCambioPrecio.xaml
    /// </summary>
    public partial class ReplicaCambioPrecio : Window
    {
        private ControllerHistorialArsisProdChanges controller;
        /// <summary>
        /// Null until the first search. btnProccess checks for this, while the double-click handler
        /// depends on the grid already holding rows.
        /// </summary>
        private List<VMRegistroHistorialArsisProdChanges> vmRegistros;
        public ReplicaCambioPrecio()
        {
            InitializeComponent();
            this.Loaded += ReplicaCambioPrecio_Loaded;
        }

        private void ReplicaCambioPrecio_Loaded(object sender, RoutedEventArgs e)
        {
            if (controller == null)
            {
                controller = new ControllerHistorialArsisProdChanges(new SqlTEMP_PROD_CHANGESRepository(), new SqlRegistroReplicaArsisProdChangesRepository(), new SqlProductoCambioPrecioRepository(null));
            }

            dpFrom.SelectedDate = DateTime.Today;
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            if (!dpFrom.SelectedDate.HasValue)
            {
                MessageBox.Show("Seleccione una fecha.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            DateTime dateFrom = dpFrom.SelectedDate.Value;
            // A cleared picker returns early above; this handler has no catch.
            List<TEMP_PROD_CHANGES> registros = controller.getRegistrosDesdeArsis(dateFrom).ToList();
            refreshDataGrid(registros);
            // The count is of raw rows; refreshDataGrid makes exactly one view model per row, so
            // it matches the grid.
            MessageBox.Show(String.Format("{0} Registros encontrados.", registros.Count), "Fenix", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }


        /// <summary>
        /// Makes one getRegistroHistorial call per row, so N rows cost N history lookups. Each view
        /// model receives both the history and the raw row, and the grid binds to these view
        /// models. An empty input yields an empty list.
        /// </summary>
        public List<VMRegistroHistorialArsisProdChanges> convertToViewModel(List<TEMP_PROD_CHANGES> tempProdChages)
        {
            List<VMRegistroHistorialArsisProdChanges> registros = new List<VMRegistroHistorialArsisProdChanges>();
            foreach (TEMP_PROD_CHANGES tempProd in tempProdChages)
            {
                RegistroReplicaArsisProdChanges historial = controller.getRegistroHistorial(tempProd);
                VMRegistroHistorialArsisProdChanges viewModel = new VMRegistroHistorialArsisProdChanges(historial, tempProd);
                registros.Add(viewModel);
            }
            return registros;
        }

        private void dgTempProdChanges_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // With no row selected the cast gives null, so the next line throws
                // NullReferenceException, which the catch shows as an error.
                VMRegistroHistorialArsisProdChanges vmTempProdChange = dgTempProdChanges.SelectedItem as VMRegistroHistorialArsisProdChanges;
                TEMP_PROD_CHANGES registro = vmTempProdChange.TempProdChanges;
                // Checking procesado first keeps a row from being processed twice. A row already
                // processed only produces a message with its ID.
                bool procesado = controller.procesado(registro);
                if (!procesado)
                {
                    bool resultado = controller.procesar(registro);
                    if (resultado)
                    {
                        MessageBox.Show(String.Format("El registro {0} - {1} ha sido procesado con éxito.", registro.CODE, registro.TYPE), "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    else
                    {
                        MessageBox.Show(String.Format("El registro {0} - {1} no se ha podido procesar.", registro.CODE, registro.TYPE), "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                }
                else
                {
                    MessageBox.Show(String.Format("El registro con id {0} ya ha sido procesado.", registro.ID), "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                // Rebuilds the rows so the status shows the processing just done.
                refreshDataGrid(vmRegistros.Select(vm => vm.TempProdChanges).ToList());
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Error: {0}", ex.ToString()), "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void btnProccess_Click(object sender, RoutedEventArgs e)
        {
            if (vmRegistros == null || vmRegistros.Count == 0)
            {
                MessageBox.Show("No existen datos para realizar esta acción", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            // Takes every loaded row, not only a selection. The controller returns how many
            // succeeded; for example, 3 successes out of 5 rows shows 3/5.
            List<TEMP_PROD_CHANGES> vmRegistrosSelected = vmRegistros.Select(vm => vm.TempProdChanges).ToList();
            int procesados = controller.procesar(vmRegistrosSelected);
            // Rebuilding from the same raw rows re-reads each row's history, so the grid shows the
            // new status.
            refreshDataGrid(vmRegistrosSelected);
            MessageBox.Show(String.Format("El proceso ha finalizado ({0}/{1} procesados con éxito)",procesados,vmRegistrosSelected.Count), "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);

        }

        /// <summary>
        /// This is the only place that assigns vmRegistros and ItemsSource, and it sets them
        /// together, so the handlers act on the rows the grid shows.
        /// </summary>
        private void refreshDataGrid(List<TEMP_PROD_CHANGES> registros)
        {
            vmRegistros = convertToViewModel(registros);
            dgTempProdChanges.ItemsSource = vmRegistros;
        }
    }
}

/*
 * Lists remisiones and exports them as XML files. All records are loaded once into
 * CurrentFacturas. CurrentFilter holds the subset on screen, set either by a date-range query
 * through SelectorDate and the controller or by in-memory tab filters over CurrentFacturas. The
 * batch export writes XML for whatever CurrentFilter holds, while a double click exports only the
 * selected row; both ask for a target folder first. Errors from each handler are shown in a
 * message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Controller;
using Sylania.Helpers;
using Model.Abstract;
using Model.Concrete;
using Model.Entities;

namespace Sylania.Facturacion
{
    /// <summary>
    /// Interaction logic for Facturacion.xaml
    /// </summary>
    public partial class Facturacion : Window
    {
        #region Members
        /// <summary>
        /// Created in the constructor, so it exists before any event handler runs.
        /// </summary>
        private FacturaController controller;
        #endregion


        #region Properties
        /// <summary>
        /// Full list read once on load; the tab filters work on it without going back to the
        /// controller.
        /// </summary>
        private List<Remision> CurrentFacturas { get; set; }
        /// <summary>
        /// Rows currently shown and the set exported by btnBuildXml_Click; it can be the very same
        /// list object as CurrentFacturas.
        /// </summary>
        private List<Remision> CurrentFilter { get; set; }
        #endregion Properties

        #region Constructor
        public Facturacion()
        {
            InitializeComponent();

            if (controller==null)
            {
                controller = new FacturaController(new SqlRemisionRepository(), new SqlXmlCompraRepository(), new XmlBaseRemision());
            }

            Loaded += Facturacion_Loaded;
        }

        #endregion Constructor


        #region Events

        //----------
        private void Facturacion_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both properties start as the same list, so until a filter is applied the batch
                // export covers every record.
                CurrentFilter = CurrentFacturas = controller.getFacturas().ToList();

                refresh(CurrentFacturas);
            }
           catch (Exception ex)
            {
               MessageBox.Show(String.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        //----------
        private void btnFilter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SelectorDate selector = new SelectorDate();
                selector.Owner = this;
                var result = selector.ShowDialog();

                // ShowDialog returns a nullable bool, and only an explicit true applies the range.
                // Closing the selector any other way keeps the current view.
                if (result==true)
                {
                    DateTime start = selector.From;
                    DateTime end = selector.To;

                    // Unlike the tabs, this range is sent to the controller rather than applied to
                    // CurrentFacturas.
                    CurrentFilter = controller.getByFilter(selector.From, selector.To).ToList();

                    refresh(CurrentFilter);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        //----------
        private void refresh(IEnumerable<Remision> facturas)
        {
            // ToList hands the grid a separate list from the one the caller passed in.
            this.datagridFacturas.ItemsSource = facturas.ToList();
        }

        //----------
        private void datagridFacturas_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // The WinForms folder dialog is disposable, so the using block releases it on
                // every path, including exceptions.
                using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
                {
                    // SelectedItem is read before the folder dialog opens. A double click with no
                    // row selected leaves remision null.
                    Remision remision = this.datagridFacturas.SelectedItem as Remision;
                    System.Windows.Forms.DialogResult result = dialog.ShowDialog();

                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        String path = dialog.SelectedPath;

                        String mensaje = "";
                        // buildXml fills mensaje through ref, and the success box shows it in
                        // brackets.
                        bool exito = controller.buildXml(remision, path, ref mensaje);

                        if (exito)
                        {
                            MessageBox.Show(String.Format("Archivo generado con éxito.[{0}]",mensaje), "", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            MessageBox.Show("Error al generar reporte.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        //----------
        private void btnBuildXml_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
                {
                    System.Windows.Forms.DialogResult result = dialog.ShowDialog();

                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        String path = dialog.SelectedPath;

                        // Exports every record in CurrentFilter, which is the result of the last
                        // tab or date filter; the returned count is shown to the user.
                        int numFiles = controller.buildXml(CurrentFilter, path);

                        MessageBox.Show(numFiles + " Xml(s) generados con éxito.", "SYLANIA", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
           
        }

        //---------
        private void TabItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Starts from the full list, so any index without its own case shows everything.
            CurrentFilter = CurrentFacturas;

            DateTime hoy = DateTime.Today;

            // Index 0 is today, 1 the current month and 2 the previous month. Every other index,
            // including 3 and 4, shows all records.
            switch ( tabFilter.SelectedIndex)
            {
                case 0:
                    {
                        // Today's bounds are built with addTimeSpan from 00:00:00 and 23:59:59
                        // offsets, and both comparisons below are inclusive.
                        DateTime inicioDia = hoy.addTimeSpan(new TimeSpan(0, 0, 0));
                        DateTime finDia = inicioDia;
                        finDia = finDia.addTimeSpan(new TimeSpan(23, 59, 59));

                        CurrentFilter = CurrentFacturas.Where(f => f.FechaElaboracion >= inicioDia &&
                                                                    f.FechaElaboracion <= finDia).ToList();
                    }
                    break;

                case 1:
                    {
                        // Month bounds come from MyExtensions for today's year and month and are
                        // compared inclusively.
                        DateTime diaInicialMes = MyExtensions.FechaInicialMes(hoy.Year, hoy.Month);
                        DateTime diaFinalMes = MyExtensions.FechaFinalMes(hoy.Year, hoy.Month);

                        CurrentFilter = CurrentFacturas.Where(f => f.FechaElaboracion >= diaInicialMes && 
                                                                    f.FechaElaboracion <= diaFinalMes).ToList();
                    }
                    break;

                case 2:
                    {
                        // The same inclusive comparison, applied to the bounds MyExtensions gives
                        // for the month before today's.
                        DateTime diaInicialMesAnterior = MyExtensions.FechaInicialMesAnterior(hoy.Year, hoy.Month);
                        DateTime diaFinalMesAnterior = MyExtensions.FechaFinalMesAnterior(hoy.Year, hoy.Month);

                        CurrentFilter = CurrentFacturas.Where(f => f.FechaElaboracion >= diaInicialMesAnterior && 
                                                                    f.FechaElaboracion <= diaFinalMesAnterior).ToList();
                    }
                    break;

                case 4:
                    CurrentFilter = CurrentFacturas;
                    break;

                default:
                    CurrentFilter = CurrentFacturas;
                    break;
            }


            // Setting ItemsSource to null first makes the grid rebind. Here it receives
            // CurrentFilter itself rather than a ToList copy.
            this.datagridFacturas.ItemsSource = null;
            this.datagridFacturas.ItemsSource = CurrentFilter;
        }


        #endregion Events
    }
}

/*
 * Print step of the multi-order wizard: when the page loads it writes a PDF for each saved order
 * in the assistant's results and shows them in a UCHostMultiPdf, one tab per file. A saved result
 * can carry an order with tax and one without, and each non-null one is printed to a path built
 * from settings and its Folio. The Reparticion button passes the same assistant on to the next
 * page.
 */
using Controller.FaseII;
using Sylania.CatalogoCompras;
using Sylania.Reports;
using Sylania.ViewModel;
using Microsoft.Win32;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Navigation;
using System.Windows.Shapes;

namespace Sylania.PreOrdenCompra
{
    /// <summary>
    /// Interaction logic for PageMultiPrintOrdenCompra.xaml
    /// </summary>
    public partial class PageMultiPrintOrdenCompra : Page
    {
        /// <summary>
        /// Made by this page's constructor, so each page instance has its own controller.
        /// </summary>
        private MultiOrdenComprasController controller;
        public VMAsistentePreOrden Asistente { get; internal set; }





        public PageMultiPrintOrdenCompra()
        {
            InitializeComponent();
            controller = new MultiOrdenComprasController();
            this.Loaded += PageMultiPrintOrdenCompra_Loaded;
        }

        private void PageMultiPrintOrdenCompra_Loaded(object sender, RoutedEventArgs e)
        {
            UCHostMultiPdf uc = new UCHostMultiPdf();
            List<string> Files = new List<string>();
            try
            {
                // pdf generation
                foreach (var item in this.Asistente.ResultOrdenes)
                {
                    // Results marked Fail get no PDF.
                    if (!item.Fail)
                    {
                        if (item.OrdenConIva != null)
                        {
                            string path = getPath(item.OrdenConIva);
                            // A path joins Files only when print reports success, so files that
                            // failed to print get no tab.
                            if (controller.print(item.OrdenConIva, path))
                                Files.Add(path);
                        }
                        if (item.OrdenSinIva != null)
                        {
                            string path = getPath(item.OrdenSinIva);
                            if (controller.print(item.OrdenSinIva, path))
                                Files.Add(path);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop at the failing order; PDFs already written stay in
                // Files and are still shown below.
                System.Windows.MessageBox.Show($"Error al genera pdf.{ex.ToString()}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }

            uc.Files = Files;
            // Tab names are the file names without extension, in the same order as Files.
            uc.TabsNames = Files.ConvertAll(System.IO.Path.GetFileNameWithoutExtension);
            mainGrid.Children.Add(uc);
        }

        #region eventHandler
        private void btnReparticion_Click(object sender, RoutedEventArgs e)
        {
            PageReparticionMercancia itemPage = new PageReparticionMercancia();
            itemPage.Asistente = this.Asistente;
            NavigationService.Navigate(itemPage);
        }
        #endregion


        #region helper

        /// <summary>
        /// Joins the configured orders folder with the configured name prefix and the trimmed
        /// Folio: with a prefix of OC and a Folio of " 00123 ", the name is OC00123.pdf.
        /// </summary>
        private string getPath(AltaOrdenCompraSae ordenCompraSae)
        {
            string pathDefault = SettingsModuloCompra.getPathOrdenes();
            string namePdf = $"{SettingsModuloCompra.getNombreArchivoOrdenes()}{ordenCompraSae.Folio.Trim()}.pdf";
            string path = System.IO.Path.Combine(pathDefault, namePdf);
            return path;
        }

        #endregion
    }
}

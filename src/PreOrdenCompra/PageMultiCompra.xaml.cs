/*
 * First page of a multi-order wizard step: hosts a UCMultiOrdenCompra built from the shared
 * VMAsistentePreOrden and, when that control reports its save results, stores them on the
 * assistant and navigates to the print page.
 */
using Controller.FaseII;
using Sylania.CatalogoCompras;
using Sylania.Helpers;
using Sylania.Reports;
using Sylania.ViewModel;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;

namespace Sylania.PreOrdenCompra
{
    /// <summary>
    /// Interaction logic for PageMultiCompra.xaml
    /// </summary>
    public partial class PageMultiCompra : Page
    {
        /// <summary>
        /// Must be set before the page loads, since Loaded calls createFormOrdenes on it.
        /// </summary>
        public VMAsistentePreOrden Asistente { get; set; }



        public PageMultiCompra()
        {
            InitializeComponent();
            this.Loaded += PageMultiCompra_Loaded;
        }

        private void PageMultiCompra_Loaded(object sender, RoutedEventArgs e)
        {
            UCMultiOrdenCompra ucMultiCompra = new UCMultiOrdenCompra();
            // The control calls this back with its save results, which moves the wizard on.
            ucMultiCompra.@continue = new Action<List<ResultSaveOrdenCompra>>(nexPagePrint);
            ucMultiCompra.FormOrdenes = Asistente.createFormOrdenes();
            // Clearing first keeps a repeated Loaded from stacking a second control in the grid.
            MainGrid.Children.Clear();
            MainGrid.Children.Add(ucMultiCompra);
        }
        
        public void nexPagePrint(List<ResultSaveOrdenCompra> resultOrdenes)
        {
            this.Asistente.ResultOrdenes = resultOrdenes;
            PageMultiPrintOrdenCompra itemPage = new PageMultiPrintOrdenCompra();
            itemPage.Asistente = this.Asistente;
            NavigationService.Navigate(itemPage);
        }


    }
}

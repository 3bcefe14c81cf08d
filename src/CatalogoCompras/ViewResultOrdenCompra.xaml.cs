/*
 * Displays the two purchase-order PDFs, with and without IVA, described by a
 * ResultSaveOrdenCompra, each in its own embedded viewer, beside a fresh order-history control.
 * All content is set up once in the constructor. When the window closes, both viewers are sent to
 * a fixed web address.
 */
using Sylania.Historial;
using Model.Entities;
using System.ComponentModel;
using System.Windows;

namespace Sylania.CatalogoCompras
{
    /// <summary>
    /// Interaction logic for ViewResultOrdenCompra.xaml
    /// </summary>
    public partial class ViewResultOrdenCompra : Window
    {
        ResultSaveOrdenCompra result;
        public ViewResultOrdenCompra(ResultSaveOrdenCompra result)
        {
            InitializeComponent();
            this.result = result;
            showPdfs();
            this.Closing += ViewResultOrdenCompra_Closing;
        }

        private void showPdfs()
        {
            // A viewer is navigated only when its order object is present and the file exists at
            // its path. Otherwise it keeps whatever the XAML gives it.
            if (result.OrdenConIva != null && System.IO.File.Exists(result.PathOrdenConIva))
            {
                pdfWebViewerOrdenConIva.Navigate(result.PathOrdenConIva);
            }
            if (result.OrdenSinIva != null && System.IO.File.Exists(result.PathOrdenSinIva))
            {
                pdfWebViewerOrdenSinIva.Navigate(result.PathOrdenSinIva);
            }
            // Clearing first keeps a single history control in the panel.
            historialOrdenesCompra.Children.Clear();
            historialOrdenesCompra.Children.Add(new UCHistorialOrdenCompra());

        }

        private void ViewResultOrdenCompra_Closing(object sender, CancelEventArgs e)
        {
            // This runs during Closing without setting e.Cancel, so the window still closes after
            // both viewers are pointed at the same fixed address.
            pdfWebViewerOrdenConIva.Navigate("https://www.google.com.mx/?gfe_rd=cr&dcr=0&ei=5nqIWoeYLqfI8ge326jYBQ");
            pdfWebViewerOrdenSinIva.Navigate("https://www.google.com.mx/?gfe_rd=cr&dcr=0&ei=5nqIWoeYLqfI8ge326jYBQ");
        }
    }
}

/*
 * Shows three PDF files in separate embedded browser viewers, one for each path given to the
 * constructor. When the window closes, every viewer is sent to the same fixed web page in place of
 * its PDF.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Traspasos
{
    /// <summary>
    /// Interaction logic for HostMultiPdf.xaml
    /// </summary>
    public partial class HostMultiPdf : Window
    {
        public HostMultiPdf(string pathPdfCM, string pathPdfCB, string pathPdfFM)
        {
            InitializeComponent();

            pdfWebViewerCM.Navigate(pathPdfCM);
            pdfWebViewerCB.Navigate(pathPdfCB);
            pdfWebViewerFM.Navigate(pathPdfFM);
            
            this.Closing += new System.ComponentModel.CancelEventHandler(HostPdf_Closing);
        }

        private void HostPdf_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The three viewers are redirected while the window is closing, so none of them is
            // left displaying its PDF file.
            pdfWebViewerCM.Navigate("https://www.google.com.mx/?gfe_rd=cr&dcr=0&ei=5nqIWoeYLqfI8ge326jYBQ");
            pdfWebViewerCB.Navigate("https://www.google.com.mx/?gfe_rd=cr&dcr=0&ei=5nqIWoeYLqfI8ge326jYBQ");
            pdfWebViewerFM.Navigate("https://www.google.com.mx/?gfe_rd=cr&dcr=0&ei=5nqIWoeYLqfI8ge326jYBQ");
        }
    }
}

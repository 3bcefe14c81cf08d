/*
 * Shows the PDF at the constructor's path in a browser control. When the window starts closing,
 * the control is sent to a fixed web page, so the PDF is no longer loaded there.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Reports
{
    /// <summary>
    /// Interaction logic for HostPdf.xaml
    /// </summary>
    public partial class HostPdf : Window
    {

        public HostPdf(String pathPdf)
        {
            InitializeComponent();
            pdfWebViewer.Navigate(pathPdf);
            this.Closing += HostPdf_Closing;
        }

        private void HostPdf_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            pdfWebViewer.Navigate("https://www.google.com.mx/?gfe_rd=cr&dcr=0&ei=5nqIWoeYLqfI8ge326jYBQ");
        }
    }
}

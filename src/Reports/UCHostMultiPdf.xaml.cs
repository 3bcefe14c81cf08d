/*
 * Shows one tab per PDF, using TabsNames[i] as the header and showing Files[i] in that tab's
 * browser control. Both lists must be assigned before the control loads, because Loaded reads
 * their counts. On unload, every tab's browser is sent to a fixed web page, so no tab keeps a PDF
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Sylania.Reports
{
    /// <summary>
    /// Interaction logic for UCHostMultiPdf.xaml
    /// </summary>
    public partial class UCHostMultiPdf : UserControl
    {
        public UCHostMultiPdf()
        {
            InitializeComponent();
            this.Loaded += HostMultiPdf_Loaded;
            this.Unloaded += new RoutedEventHandler(UCHostMultiPdf_Unloaded);

        }

        private void HostMultiPdf_Loaded(object sender, RoutedEventArgs e)
        {
            // Pairing is by position, so the counts must match. For example, two names and three
            // files show the error and add no tabs.
            if (TabsNames.Count == Files.Count)
            {
                int i = 0;
                foreach (var name in TabsNames)
                {
                    TabItem tabItem = new TabItem();
                    WebBrowser webBrowser = new WebBrowser();
                    tabItem.Header = name;
                    tabItem.Content = webBrowser;
                    tabControl.Items.Add(tabItem);
                    webBrowser.Navigate(Files.ElementAt(i));
                    i++;
                }
            }else
            {
                MessageBox.Show("Error al generar pestañas. No coinciden los nombres con los archivos.");
            }
        }


        private void UCHostMultiPdf_Unloaded(object sender, RoutedEventArgs e)
        {
            // Each tab's Content is the WebBrowser created in the Loaded handler, which is what
            // the cast relies on.
            foreach (TabItem item in tabControl.Items)
            {
                (item.Content as WebBrowser).Navigate("https://www.google.com.mx/?gfe_rd=cr&dcr=0&ei=5nqIWoeYLqfI8ge326jYBQ");
            }
        }

        public List<String> TabsNames { get; set; }
        public List<String> Files { get; set; }
    }
}

/*
 * Hosts the pre-order wizard: the window creates one VMAsistentePreOrden and, once loaded, opens
 * the preview page with it, so each page in the flow shares that state.
 */
using System.Windows;
using System.Windows.Navigation;

using Sylania.ViewModel;

namespace Sylania.PreOrdenCompra
{
    /// <summary>
    /// Interaction logic for NavigationHost.xaml
    /// </summary>
    public partial class NavigationHost : NavigationWindow
    {
        public VMAsistentePreOrden Asistente { get; set; }

        public NavigationHost()
        {
            InitializeComponent();
            Asistente = new VMAsistentePreOrden();
            Loaded += NavigationHost_Loaded;
        }

        private void NavigationHost_Loaded(object sender, RoutedEventArgs e)
        {
            PagePreviewOrden page = new PagePreviewOrden();
            // Set before Navigate so the page's Loaded handler finds Asistente already assigned.
            page.Asistente = Asistente;
            Navigate(page);
        }
    }
}

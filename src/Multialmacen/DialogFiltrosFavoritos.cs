/*
 * Lists saved favorite filters from the shared FiltroFavoritoController, lets the user delete
 * entries and reloads the list after each deletion. On confirm the caller reads
 * FiltroSeleccionado.
 */
using System.Windows;
using System.Windows.Controls;

#pragma warning disable 1591

namespace Sylania.Multialmacen {
    
    
    /// <summary>
    /// DialogFiltrosFavoritos
    /// </summary>
    public partial class DialogFiltrosFavoritos : System.Windows.Window {

        private Controller.FaseII.FiltroFavoritoController controller;


        public DialogFiltrosFavoritos() {
            this.InitializeComponent();
            this.Loaded += FiltrosFavoritos_Loaded;
        }
        private void FiltrosFavoritos_Loaded(object sender, RoutedEventArgs e) {
            // The controller is fetched on the first Loaded only.
            if (this.controller == null) {
                this.controller = Controller.FaseII.FiltroFavoritoController.getInstance();
            }
            this.refresh();
        }
        private void refresh() {
            this.lbFiltros.ItemsSource = this.controller.getAll();
        }
        private void btnSuccess_Click(object sender, RoutedEventArgs e) {
            this.DialogResult = true;
        }
        private void btnRemove_Click(object sender, RoutedEventArgs e) {
            Button send = sender as Button;
            // Each row's button inherits the bound favorite as its DataContext, so that is the
            // entry removed.
            Model.Entities.FiltroFavorito current = send.DataContext as Model.Entities.FiltroFavorito;
            this.controller.remove(current);
            this.refresh();
        }
        public Model.Entities.FiltroFavorito FiltroSeleccionado {
            get {
                // Null when nothing is selected.
                return this.lbFiltros.SelectedItem as Model.Entities.FiltroFavorito;
            }
        }
    }
}

#pragma warning restore 1591

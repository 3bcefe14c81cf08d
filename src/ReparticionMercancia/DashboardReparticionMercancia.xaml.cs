/*
 * Shows either a list of merchandise distributions or a form for one of them, swapping a single
 * child control into mainGrid. On Loaded the window becomes its own DataContext and takes the
 * controller singleton unless one was already assigned. It then builds the list and form controls
 * once and wires a double-click on the list grid to open the chosen record in preview. Toolbar
 * handlers for new, save, cancel, print, search and refresh delegate to those children, so they
 * depend on Loaded having run first. IsModeForm switches between list and form and keeps the two
 * Visibility properties in step for binding.
 */
using Controller.FaseII;
using Sylania.CatalogoCompras;
using Sylania.ViewModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace Sylania.ReparticionMercancia
{
    /// <summary>
    /// Interaction logic for DashboardReparticionMercancia.xaml
    /// </summary>
    public partial class DashboardReparticionMercancia : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Ribbon tab index that brings back the list; 0 is the first tab.
        /// </summary>
        private int INDEX_TRASPASOS = 0;
        private bool isModeForm = false;
        /// <summary>
        /// These start out matching IsModeForm = false (disabled Visible, enabled Collapsed). The
        /// setter only rewrites them when IsModeForm actually changes, so a mismatch here would
        /// persist until the first toggle.
        /// </summary>
        private Visibility isFormDisabled = Visibility.Visible;
        private Visibility isFormEnabled = Visibility.Collapsed;

        private UCListaRepaticion ucChildReparticiones;
        private UCFormReparticion ucChildFormReparticion;

        public ReparticionMercanciaController controller;


        public DashboardReparticionMercancia()
        {
            InitializeComponent();
            this.Loaded += DashboardTraspasos_Loaded;
        }

        private void DashboardTraspasos_Loaded(object sender, RoutedEventArgs e)
        {
            // Bindings to IsModeForm, IsFormEnabled and IsFormDisabled resolve against this window
            // instance.
            this.DataContext = this;
            // A controller assigned through the public field before loading is kept; otherwise the
            // shared instance is used.
            if (controller == null)
            {
                controller = ReparticionMercanciaController.getInstance();
            }

            // The null checks make a repeated Loaded reuse the same controls, so the double-click
            // handler is subscribed only once.
            if (ucChildReparticiones == null)
            {
                ucChildReparticiones = new UCListaRepaticion(controller);
                ucChildReparticiones.datagridReparticiones.MouseDoubleClick += DatagridReparticiones_MouseDoubleClick;
            }

            if (ucChildFormReparticion == null)
            {
                ucChildFormReparticion = new UCFormReparticion(controller);
            }

            addChildToMainGrid(ucChildReparticiones);
        }

        private void regresarReparticion_Click(object sender, RoutedEventArgs e)
        {
            IsModeForm = false;
            // The list is flagged as loading before it is shown again.
            ucChildReparticiones.Loading = true;
            addChildToMainGrid(ucChildReparticiones);
        }

        private void nuevaReparticion_Click(object sender, RoutedEventArgs e)
        {
            // A fresh view model each time keeps a new record from inheriting data from an earlier
            // edit or preview.
            ucChildFormReparticion.VMReparticionMercancia = VMReparticionMercancia.create();
            ucChildFormReparticion.IsSave = true;
            ucChildFormReparticion.IsModePreview = false;
            addChildToMainGrid(ucChildFormReparticion);
            IsModeForm = true;
        }

        private void DatagridReparticiones_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DataGrid dg = sender as DataGrid;

            // A null selection or an item of another type falls through and nothing opens.
            Model.Entities.AltaReparticionMercancia reparticion = dg.SelectedItem as Model.Entities.AltaReparticionMercancia;

            if (reparticion != null)
            {
                ucChildFormReparticion.IsSave = true;
                // Preview mode marks an existing record, and it is the only mode in which
                // cancelling does anything.
                ucChildFormReparticion.IsModePreview = true;
                ucChildFormReparticion.VMReparticionMercancia = VMReparticionMercancia.create();
                ucChildFormReparticion.VMReparticionMercancia.ReparticionMercancia = reparticion;

                addChildToMainGrid(ucChildFormReparticion);
                IsModeForm = true;
            }
        }

        private void openConfig_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Opción no implementada.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        private void guardarReparticion_Click(object sender, RoutedEventArgs e)
        {
            // If Save returns false the form stays visible so the user can correct it.
            bool guardado = ucChildFormReparticion.Save();
            if (guardado)
            {
                IsModeForm = false;
                ucChildReparticiones.Loading = true;
                addChildToMainGrid(ucChildReparticiones);
            }
        }

        private void cancelarReparticion_Click(object sender, RoutedEventArgs e)
        {
            // For a new record (IsModePreview false) the button does nothing. Otherwise it checks
            // the password, then asks for confirmation, and only then calls cancel().
            if (ucChildFormReparticion.IsModePreview)
            {
                if (isValidPassword())
                {
                    MessageBoxResult result = MessageBox.Show("¿Seguro que desea cancelar este documento?", "Fenix", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                    if (result == MessageBoxResult.Yes)
                    {
                        bool cancelado = ucChildFormReparticion.cancel();
                        if (cancelado)
                        {
                            MessageBox.Show("Traspaso cancelado con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                    }
                }
            }
        }

        private void imprimirReparticion_Click(object sender, RoutedEventArgs e)
        {
            ucChildFormReparticion.imprimir(false);
        }

        private void buscarReparticion_Click(object sender, RoutedEventArgs e)
        {
            Catalogos.DialogBuscar dialog = new Catalogos.DialogBuscar("");
            dialog.Owner = Window.GetWindow(this);
            bool? result = dialog.ShowDialog();

            // Only an explicit true runs the search; closing the dialog yields false or null.
            if (result.HasValue && result.Value == true)
            {
                string textToSearch = dialog.StringToSearch;
                ucChildReparticiones.search(textToSearch);
            }
        }

        private void refrescarReparticiones_Click(object sender, RoutedEventArgs e)
        {
            ucChildReparticiones.refreshDataGrid();
        }


        /// <summary>
        /// Despliega la ventana modal que valida la password
        /// para cancelar un documento.
        /// </summary>
        /// <returns></returns>
        private bool isValidPassword()
        {
            DialogPasswordCancelacion dialogValidPassword = new DialogPasswordCancelacion();
            dialogValidPassword.Owner = Window.GetWindow(this);
            bool? dialogResult = dialogValidPassword.ShowDialog();

            // A null dialog result counts as a failed validation.
            if (!dialogResult.HasValue)
                return false;
            else
                return dialogResult.Value;
        }

        private void Ribbon_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = Ribbon.SelectedIndex;

            // Only the list tab resets the view; selecting other tabs leaves mainGrid unchanged.
            if (index == INDEX_TRASPASOS)
            {
                addChildToMainGrid(ucChildReparticiones);
                IsModeForm = false;
            }
        }

        private void addChildToMainGrid(UserControl ucChild)
        {
            // Clearing first keeps at most one child in the grid and lets the same control be
            // removed and re-added. Passing null leaves the grid empty.
            mainGrid.Children.Clear();
            if (ucChild != null)
            {
                mainGrid.Children.Add(ucChild);
            }
        }

        public bool IsModeForm
        {
            get { return isModeForm; }
            set
            {
                if (value != isModeForm)
                {
                    isModeForm = value;
                    notify("IsModeForm");
                    // The two visibilities are always complements: true gives enabled Visible and
                    // disabled Collapsed, false the reverse.
                    IsFormEnabled = IsModeForm ? Visibility.Visible : Visibility.Collapsed;
                    IsFormDisabled = !IsModeForm ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        public Visibility IsFormEnabled
        {
            get { return isFormEnabled; }
            set
            {
                if (value != isFormEnabled)
                {
                    isFormEnabled = value;
                    notify("IsFormEnabled");
                }
            }
        }

        public Visibility IsFormDisabled
        {
            get { return isFormDisabled; }
            set
            {
                if (value != isFormDisabled)
                {
                    isFormDisabled = value;
                    notify("IsFormDisabled");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void notify(string propName)
        {
            // With no subscribers the event is skipped.
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }

}

/*
 * Hosts the bulletin screens in one window by swapping a single child control into mainGrid: the
 * bulletin list, the bulletin form or the reception list. Ribbon tab changes, toolbar clicks and a
 * double-click on a list row decide which child is shown. Each switch also sets IsModeForm, whose
 * setter derives the two Visibility properties that XAML bindings can use to show form-only or
 * list-only controls. The three child controls are built once on load and reused, so a list or
 * form keeps its state between switches. The list and the form share one BupController instance
 * taken from getInstance.
 */
using Sylania.Catalogos;
using Sylania.ViewModel;
using Model.Entities;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.Bup
{
    /// <summary>
    /// Lógica de interacción para Dashboard.xaml
    /// </summary>
    public partial class DashboardBUP : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for IsModeForm; it starts false, matching the initial Visibility values
        /// below, with form controls collapsed and list controls visible.
        /// </summary>
        private bool isModeForm = false;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Ribbon tab indexes handled in Ribbon_SelectionChanged; selecting a tab at any other
        /// index changes nothing.
        /// </summary>
        private int INDEX_BUP = 0;
        private int INDEX_RECEPCION = 1;
        /// <summary>
        /// Passed to every new form that loadForm builds, whether it is opened from the
        /// new-bulletin button or through OpenAsFormSave; null means the form starts with no
        /// products.
        /// </summary>
        public ObservableCollection<BoletinUnico_Producto> ProductosDefault { get; set; }
        /// <summary>
        /// When true, the window opens on a new bulletin form (with ProductosDefault), and the flag
        /// is then cleared.
        /// </summary>
        public bool OpenAsFormSave { get; set; }

        //UserControls
        private UCListaBUP ucChildBups;
        private UCFormBUP ucChildFormBup;
        private UCListaBUPRecepcion ucChildBupsRecepcion;
        //Controllers
        private Controller.FaseII.BupController controller;
        private Controller.FaseII.RecepcionBupController recepcionController;

        public DashboardBUP()
        {
            InitializeComponent();
            controller = Controller.FaseII.BupController.getInstance();
            recepcionController = Controller.FaseII.RecepcionBupController.getInstance();
            this.Loaded += DashboardBUP_Loaded;
        }

        private void DashboardBUP_Loaded(object sender, RoutedEventArgs e)
        {
            // The window is its own binding source, so XAML can bind to IsModeForm, IsFormEnabled
            // and IsFormDisabled.
            this.DataContext = this;

            // Children are created only when still null, so a later Loaded event reuses the
            // existing controls and does not attach the double-click handler a second time.
            if (ucChildBups == null)
            {
                ucChildBups = new UCListaBUP(controller);
                ucChildBups.datagridBoletines.MouseDoubleClick += DatagridBoletines_MouseDoubleClick;
            }
            if (ucChildFormBup == null)
            {
                ucChildFormBup = new UCFormBUP(controller);
            }
            if (ucChildBupsRecepcion == null)
            {
                ucChildBupsRecepcion = new UCListaBUPRecepcion(recepcionController);
            }

            // The list is shown first; when OpenAsFormSave is set, a new form replaces it at once,
            // and clearing the flag keeps later tab changes from reopening the form.
            addChildToMainGrid(ucChildBups);
            if (OpenAsFormSave)
            {
                loadForm();
                OpenAsFormSave = false;
            }
            // Subscribed last, so selection changes raised before this point do not switch the
            // child.
            Ribbon.SelectionChanged += Ribbon_SelectionChanged;
        }

        private void DatagridBoletines_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGrid dg = sender as DataGrid;
                if (dg.SelectedItem != null)
                {
                    // The selected row is expected to be a BoletinUnico; the form gets a view
                    // model built from it with IsModeUpdate set, and that flag is what lets
                    // reimprimir print it.
                    BoletinUnico boleten = dg.SelectedItem as BoletinUnico;
                    ucChildFormBup.VMBup = new VMBup(boleten);
                    ucChildFormBup.VMBup.IsModeUpdate = true;
                    addChildToMainGrid(ucChildFormBup);
                    IsModeForm = true;
                }
            }
            catch(Exception ex)
            {
                // Any error while building the form is reported in a message box instead of
                // escaping the event handler.
                MessageBox.Show(string.Format("Error: {0}", ex),
                    "Fenix",
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
            }
        }

        private void nuevoBup_Click(object sender, RoutedEventArgs e)
        {
            loadForm();
        }

        private void loadForm()
        {
            ucChildFormBup.VMBup = new VMBup(null);
            if (ProductosDefault != null)
                ucChildFormBup.VMBup.addProductos(ProductosDefault);
            ucChildFormBup.VMBup.Bup.Folio = controller.getLastFolio();
            // IsSave lets the form's imprimir show the PDF after a successful save.
            ucChildFormBup.IsSave = true;
            addChildToMainGrid(ucChildFormBup);
            IsModeForm = true;
        }

        /// <summary>
        /// Raises PropertyChanged for propName when a handler is attached; with no subscribers it
        /// does nothing.
        /// </summary>
        public void notify(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        private void buscarBup_Click(object sender, RoutedEventArgs e)
        {
            DialogBuscar db = new DialogBuscar(string.Empty);
            db.Owner = Window.GetWindow(this);
            // Only an explicit true result runs the search; cancelling or closing the dialog
            // leaves the list unchanged.
            bool? dr = db.ShowDialog();
            if (dr == true)
            {
                string text = db.StringToSearch;
                ucChildBups.search(text);
            }
        }

        private void guardarBup_Click(object sender, RoutedEventArgs e)
        {
            // Save can return false when the user declines or the save fails, and the view then
            // stays on the form.
            bool isOk = ucChildFormBup.Save();
            if(isOk)
            {
                IsModeForm = false;
                // Setting Loading before re-adding the list makes its Loaded handler fetch the
                // bulletins again, so the newly saved one appears.
                ucChildBups.Loading = true;
                addChildToMainGrid(ucChildBups);
            }
        }

        private void regresarBups_Click(object sender, RoutedEventArgs e)
        {
            IsModeForm = false;
            // Same return path as a successful save: the reload flag is set, then the list is put
            // back.
            ucChildBups.Loading = true;
            addChildToMainGrid(ucChildBups);
        }

        private void Ribbon_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int selectedIdx = Ribbon.SelectedIndex;
            // If OpenAsFormSave was set again after the window loaded, the next tab change opens a
            // new form instead of switching tabs.
            if(OpenAsFormSave)
            {
                loadForm();
                OpenAsFormSave = false;
            }
            else
            {

                if (selectedIdx == INDEX_BUP)
                {
                    // Re-adding the list here does not set Loading, so it keeps showing the data
                    // it already has unless a reload is still pending.
                    addChildToMainGrid(ucChildBups);
                    IsModeForm = false;
                }
                if (selectedIdx == INDEX_RECEPCION)
                {
                    addChildToMainGrid(ucChildBupsRecepcion);
                    IsModeForm = false;
                }
            }
        }

        private void cargarBupsRemotos_Click(object sender, RoutedEventArgs e)
        {
            ucChildBupsRecepcion.importar();
        }

        private void importarBup_Click(object sender, RoutedEventArgs e)
        {
            // The import of all reception records runs only after the user answers Yes.
            MessageBoxResult mbr = MessageBox.Show("Esta acción importará todos los registros. ¿Desea continuar?",
                "Fenix",
                MessageBoxButton.YesNo,
                MessageBoxImage.Asterisk);
            if (mbr == MessageBoxResult.Yes)
                ucChildBupsRecepcion.saveAll();
        }

        private void imprimirBup_Click(object sender, RoutedEventArgs e)
        {
            ucChildFormBup.reimprimir();
        }

        private void addChildToMainGrid(UserControl ucChild)
        {
            // Clearing first keeps exactly one child in mainGrid; a null child leaves the grid
            // empty.
            mainGrid.Children.Clear();
            if (ucChild != null)
                mainGrid.Children.Add(ucChild);
        }

        /// <summary>
        /// Changing the mode also updates both Visibility properties: true gives IsFormEnabled
        /// Visible and IsFormDisabled Collapsed, and false gives the reverse. Setting the current
        /// value again raises no notifications.
        /// </summary>
        public bool IsModeForm
        {
            get { return isModeForm; }
            set
            {
                if (value != isModeForm)
                {
                    isModeForm = value;
                    notify("IsModeForm");
                    IsFormEnabled = IsModeForm ? Visibility.Visible : Visibility.Collapsed;
                    IsFormDisabled = !IsModeForm ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        private Visibility isFormEnabled = Visibility.Collapsed;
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
        private Visibility isFormDisabled = Visibility.Visible;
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
    }
}

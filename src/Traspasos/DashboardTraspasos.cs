/*
 * Hosts a window that shows one child control at a time in mainGrid: three lists (traspasos,
 * notificaciones, conciliaciones) and two forms. All five children are built once on Loaded and
 * reused, so double-clicking a list row loads that record into the shared traspaso form and
 * switches IsModeForm on. The IsModeForm setter derives the two Visibility properties that the
 * XAML binds to. The save, cancel and back handlers act on the form being shown, then show a list
 * again with its Loading flag raised. IsSaveFromTraspasos decides which of the two form controls
 * the salida save button calls.
 */
using Sylania.Catalogos;
using Sylania.Zentedor;
using Model.Entities;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Sylania.Traspasos
{
    /// <summary>
    /// Lógica de interacción para DashboardTraspasos.xaml
    /// </summary>
    public partial class DashboardTraspasos : Window, INotifyPropertyChanged
    {
        private bool isModeForm;

        /// <summary>
        /// These indexes are compared with Ribbon.SelectedIndex, so they must follow the order of
        /// the Ribbon's items.
        /// </summary>
        private int INDEX_TRASPASOS = 0;
        private int INDEX_NOTIFICACIONES = 1;
        private int INDEX_CONCILIACIONES = 2;

        private UCListaTraspasos ucChildTraspasos;
        private UCListaNotificaciones ucChildNotificaciones;
        private UCListaConciliaciones ucChildConciliaciones;
        private UCFormTraspasos ucChildFormTraspaso;
        private UCFormTraspasosPorReparticion ucChildFormTraspasoPorReparticion;

        /// <summary>
        /// These start values match IsModeForm being false: list-mode elements start visible and
        /// form-mode elements start collapsed.
        /// </summary>
        private Visibility isFormDisabled = Visibility.Visible;
        private Visibility isFormEnabled = Visibility.Collapsed;

        /// <summary>
        /// Public, so a caller can set them before the window loads; Loaded falls back to
        /// getInstance() only while they are still null.
        /// </summary>
        public Controller.FaseII.TraspasosController controller;
        public Controller.FaseII.TraspasoNotificacionesController controllerNotificaciones;

        public DashboardTraspasos()
        {
            InitializeComponent();
            this.Loaded += DashboardTraspasos_Loaded;
        }

        void DashboardTraspasos_Loaded(object sender, RoutedEventArgs e)
        {
            // The window is its own DataContext, so bindings reach IsModeForm, IsFormEnabled and
            // IsFormDisabled.
            this.DataContext = this;
            if (controller == null) { controller =  Controller.FaseII.TraspasosController.getInstance();}
            if (controllerNotificaciones == null) { controllerNotificaciones =  Controller.FaseII.TraspasoNotificacionesController.getInstance();}


            // Each child is created only while its field is null, so a second Loaded event neither
            // builds another control nor attaches a double-click handler twice.
            if (ucChildNotificaciones == null)
            {
                ucChildNotificaciones = new UCListaNotificaciones();
                ucChildNotificaciones.datagridNotificaciones.MouseDoubleClick += DatagridNotificaciones_MouseDoubleClick;
            }
            if (ucChildTraspasos == null)
            {
                // Both list controls and the traspaso form share the same controller instance.
                ucChildTraspasos = new UCListaTraspasos(controller);
                ucChildTraspasos.datagridTraspasos.MouseDoubleClick += DatagridTraspasos_MouseDoubleClick;

            }
            if (ucChildConciliaciones == null)
            {
                ucChildConciliaciones = new UCListaConciliaciones(controller);
                ucChildConciliaciones.datagridConciliaciones.MouseDoubleClick += DatagridConciliaciones_MouseDoubleClick;

            }
            if (ucChildFormTraspaso == null)
            {
                ucChildFormTraspaso = new UCFormTraspasos(controller, true);
            }

            if(ucChildFormTraspasoPorReparticion == null)
            {
                ucChildFormTraspasoPorReparticion = new UCFormTraspasosPorReparticion();
            }

            // The traspasos list is shown first, which matches INDEX_TRASPASOS being 0.
            addChildToMainGrid(ucChildTraspasos);
        }

        /// <summary>
        /// Opens an existing salida in preview mode; an empty selection or a row that isn't an
        /// AltaTraspasoSae does nothing.
        /// </summary>
        private void DatagridTraspasos_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
                       DataGrid grid = sender as DataGrid;
            AltaTraspasoSae alta = grid.SelectedItem as AltaTraspasoSae;
            if (alta != null)
            {
                ucChildFormTraspaso.IsSave = true;
                ucChildFormTraspaso.IsModePreview = true;
                // The row's Partidas are replaced by the controller's lookup by Id before the view
                // model is built from the row.
                alta.Partidas = controller.getPartidas(alta.Id);
                ucChildFormTraspaso.VMTraspasoSae = ViewModel.VMTraspasoSae.fromExist(alta);
                addChildToMainGrid(ucChildFormTraspaso);
                IsModeForm = true;
            }
        }

        /// <summary>
        /// Opens a notification as an editable entrada: preview is off, TipoSalida is false, the
        /// partidas come from getPartidasRemotas and the view model comes from createEntrada, so
        /// guardarNotificacion_Click can then call SaveEntrada.
        /// </summary>
        private void DatagridNotificaciones_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
             DataGrid grid = sender as DataGrid;
            AltaTraspasoSae alta = grid.SelectedItem as AltaTraspasoSae;
            if (alta != null)
            {
                ucChildFormTraspaso.IsSave = true;
                ucChildFormTraspaso.TipoSalida = false;
                ucChildFormTraspaso.IsModePreview = false;
                alta.Partidas = controllerNotificaciones.getPartidasRemotas(alta.Id);
                ucChildFormTraspaso.VMTraspasoSae = ViewModel.VMTraspasoSae.createEntrada(alta);
                addChildToMainGrid(ucChildFormTraspaso);
                IsModeForm = true;
            }
        }

        /// <summary>
        /// Unlike the traspasos handler, this one doesn't reload the partidas; the view model is
        /// built from the row as it was selected.
        /// </summary>
        private void DatagridConciliaciones_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DataGrid grid = sender as DataGrid;
            AltaTraspasoSae alta = grid.SelectedItem as AltaTraspasoSae;
            if (alta != null)
            {
                ucChildFormTraspaso.IsSave = true;
                ucChildFormTraspaso.IsModePreview = true;
                ucChildFormTraspaso.VMTraspasoSae = ViewModel.VMTraspasoSae.fromExist(alta);
                addChildToMainGrid(ucChildFormTraspaso);
                IsModeForm = true;
            }
        }

        //BOTON GUARDAR 
        private void guardarTraspasoSalida_Click(object sender, RoutedEventArgs e)
        {
            // True sends the save to the repartición form's save(), false to the regular form's
            // SaveSalida(); on failure the form stays on screen.
            if (IsSaveFromTraspasos)
            {
                bool success = ucChildFormTraspasoPorReparticion.save();
                if (success)
                {
                    IsModeForm = false;
                    // The list's Loading flag is raised as it is put back into the grid.
                    ucChildTraspasos.Loading = true;
                    addChildToMainGrid(ucChildTraspasos);
                }
            }
            else
            {
                bool success = ucChildFormTraspaso.SaveSalida();
                if (success)
                {
                    IsModeForm = false;
                    ucChildTraspasos.Loading = true;
                    addChildToMainGrid(ucChildTraspasos);
                }
            }
          
        }

        //BOTON CANCELAR 
        private void cancelarTraspaso_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling works only for a record opened in preview mode. The password check comes
            // first and the Yes/No question second, and a refusal at either step stops the cancel.
            if (ucChildFormTraspaso.IsModePreview)
            {
                if (isValidPassword())
                {
                    MessageBoxResult preguntar = MessageBox.Show("¿Seguro que desea cancelar este documento?", "Fenix", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                    if (preguntar == MessageBoxResult.Yes)
                    {
                        bool success = ucChildFormTraspaso.cancelSalida();
                        if (success)
                        {
                            MessageBox.Show("Traspaso cancelado con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Returns true only when the dialog closes with DialogResult true; false and null (closed
        /// without a result) both count as failure.
        /// </summary>
        private Boolean isValidPassword()
        {
            Sylania.CatalogoCompras.DialogPasswordCancelacion dialog = new Sylania.CatalogoCompras.DialogPasswordCancelacion();
            dialog.Owner = Window.GetWindow(this);
            return dialog.ShowDialog() == true;
        }


    

        //BOTON GUARDAR 
        private void guardarNotificacion_Click(object sender, RoutedEventArgs e)
        {
            // Entradas always go through the regular form's SaveEntrada, and a success returns to
            // the notifications list.
            bool success = ucChildFormTraspaso.SaveEntrada();
            if (success)
            {
                IsModeForm = false;
                ucChildNotificaciones.Loading = true;
                addChildToMainGrid(ucChildNotificaciones);
            }
        }

        //BOTON REGRESAR
        private void regresarTraspaso_Click(object sender, RoutedEventArgs e)
        {
            IsModeForm = false;
            ucChildTraspasos.Loading = true;
            addChildToMainGrid(ucChildTraspasos);
            // Clearing the flag makes the next salida save target the regular form unless the
            // repartición form is opened again.
            IsSaveFromTraspasos = false;
        }

        //BOTON REGRESAR FORM RECEPCIONES
        private void regresarTraspasoRecepcion_Click(object sender, RoutedEventArgs e)
        {
            // Returns to the notifications list and leaves IsSaveFromTraspasos as it is.
            IsModeForm = false;
            ucChildNotificaciones.Loading = true;
            addChildToMainGrid(ucChildNotificaciones);
        }

        //BOTON BUSCAR
        private void buscarTraspaso_Click(object sender, RoutedEventArgs e)
        {
            // The search dialog opens with empty text, and the list is searched only when it
            // closes with true.
            DialogBuscar dialog = new DialogBuscar("");
            dialog.Owner = Window.GetWindow(this);
            if (dialog.ShowDialog() == true)
            {
                string stringToSearch = dialog.StringToSearch;
                ucChildTraspasos.search(stringToSearch);
            }
        }

        //BOTON REPORTE
        private void reporteTraspasos_Click(object sender, RoutedEventArgs e)
        {
            // The report needs three choices: the dates and almacen from the selector, then a
            // target path; the path's extension picks the format.
            DialogSelectorFechas fechaSelector = new DialogSelectorFechas();
            fechaSelector.Owner = Window.GetWindow(this);
            if (fechaSelector.ShowDialog() == true)
            {
                System.Windows.Forms.SaveFileDialog save = new System.Windows.Forms.SaveFileDialog();
                save.Filter = "Pdf files (*.pdf)|*.pdf|Excel files(*.xlsx)|*.xlsx";
                if (save.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string path = save.FileName;

                    DialogProgress dProgress = new DialogProgress();

                    bool success = false;
                    string errors = "";
                    DateTime from = fechaSelector.From;
                    DateTime to = fechaSelector.To;
                    ALMACENES almacen = fechaSelector.Almacen;


                    dProgress.Owner = Window.GetWindow(this);
                    // Action and Callback both capture the local success, so Callback reads the
                    // value that Action wrote.
                    dProgress.Action = new Action(() =>
                    {
                        // Example: "Reporte.PDF" lowercases to "reporte.pdf" and goes to
                        // printReport; any other ending, .xlsx included, goes to printXlsReport.
                        success = path.ToLower().EndsWith("pdf") ? controller.printReport(from, to,almacen, path) : controller.printXlsReport(from, to,almacen,path);
                    });
                    dProgress.Callback = new Action(() =>
                    {
                        if (success)
                        {
                            // A successful PDF is opened in a modal viewer, and a successful xlsx
                            // gets a message; a success with neither ending shows nothing.
                            if (path.ToLower().EndsWith("pdf"))
                            {
                                Reports.HostPdf viewer = new Reports.HostPdf(path);
                                viewer.Owner = this;
                                viewer.ShowDialog();
                            }
                            if (path.ToLower().EndsWith("xlsx"))
                            {
                                MessageBox.Show("Reporte guardado con éxito", "Fenix", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            }
                        }
                        else
                        {
                            // The error text is taken from controller.getLog() only when the
                            // report fails.
                            errors = controller.getLog();
                            MessageBox.Show(string.Format("Error al realizar esta acción.\nError: {0}", errors), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    });
                    dProgress.ShowDialog();
                }
            }
        }

        private void openConfig_Click(object sender, RoutedEventArgs e)
        {
            DialogConfigTraspasos dialog = new DialogConfigTraspasos();
            dialog.Owner = Window.GetWindow(this);
            dialog.ShowDialog();
        }


        //BOTON IMPORTAR TODOS
        private void importarTodos_Click(object sender, RoutedEventArgs e)
        {
            // importar() returns how many elements were saved, and that count, zero included, is
            // shown to the user.
            MessageBoxResult preguntar = MessageBox.Show("Esta acción guardara los traspasos seleccionado. ¿Desea continuar?", "Fenix", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
            if (preguntar == MessageBoxResult.Yes)
            {
                int size = ucChildNotificaciones.importar();
                MessageBox.Show(string.Format("{0} Elementos guardados con éxito", size), "Fenix", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        private void buscarNotificacion_Click(object sender, RoutedEventArgs e)
        {
            DialogBuscar dialog = new DialogBuscar("");
            dialog.Owner = Window.GetWindow(this);
            if (dialog.ShowDialog() == true)
            {
                string stringToSearch = dialog.StringToSearch;
                ucChildNotificaciones.search(stringToSearch);
            }
        }

        private void buscarConciliacion_Click(object sender, RoutedEventArgs e)
        {
            DialogBuscar dialog = new DialogBuscar("");
            dialog.Owner = Window.GetWindow(this);
            if (dialog.ShowDialog() == true)
            {
                string stringToSearch = dialog.StringToSearch;
                ucChildConciliaciones.search(stringToSearch);
            }
        }

        /// <summary>
        /// Starts a new salida: a fresh view model from createSalida, an editable form with
        /// TipoSalida true, and IsSaveFromTraspasos cleared so Guardar calls SaveSalida.
        /// </summary>
        private void nuevoTraspaso_Click(object sender, RoutedEventArgs e)
        {
            ucChildFormTraspaso.VMTraspasoSae = ViewModel.VMTraspasoSae.createSalida();
            ucChildFormTraspaso.IsSave = true;
            ucChildFormTraspaso.TipoSalida = true;
            ucChildFormTraspaso.IsModePreview = false;
            addChildToMainGrid(ucChildFormTraspaso);
            IsModeForm = true;
            IsSaveFromTraspasos = false;
        }


        /// <summary>
        /// Shows the repartición form editable and sets IsSaveFromTraspasos, so Guardar calls its
        /// save().
        /// </summary>
        private void nuevoTraspasoDesdeReparticion_Click(object sender, RoutedEventArgs e)
        {
            ucChildFormTraspasoPorReparticion.IsSave = true;
            ucChildFormTraspasoPorReparticion.IsModePreview = false;
            addChildToMainGrid(ucChildFormTraspasoPorReparticion);
            IsModeForm = true;
            IsSaveFromTraspasos = true;
        }

        private void imprimirTraspaso_Click(object sender, RoutedEventArgs e)
        {
            // Prints through the regular traspaso form with imprimir(false).
            ucChildFormTraspaso.imprimir(false);
        }



        /// <summary>
        /// The setter acts only on a change. It raises its own notification, then sets the two
        /// Visibility properties to opposite values; for example, true gives IsFormEnabled Visible
        /// and IsFormDisabled Collapsed.
        /// </summary>
        public bool IsModeForm
        {
            get
            {
                return this.isModeForm;
            }
            set
            {
                if (value != this.isModeForm)
                {
                    this.isModeForm = value;
                    this.notify("IsModeForm");
                    this.IsFormEnabled = this.IsModeForm ? Visibility.Visible : Visibility.Collapsed;
                    this.IsFormDisabled = !this.IsModeForm ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged only when the value actually changes.
        /// </summary>
        public Visibility IsFormEnabled
        {
            get
            {
                return isFormEnabled;
            }
            set
            {
                if (value != isFormEnabled)
                {
                    this.isFormEnabled = value;
                    this.notify("IsFormEnabled");
                }
            }
        }

        public Visibility IsFormDisabled
        {
            get
            {
                return isFormDisabled;
            }
            set
            {
                if (value != isFormDisabled)
                {
                    this.isFormDisabled = value;
                    this.notify("IsFormDisabled");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsSaveFromTraspasos { get; set; }

        /// <summary>
        /// With no subscribers the null check makes this a no-op.
        /// </summary>
        public void notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }




        /// <summary>
        /// Choosing a known index shows that list and leaves form mode; the form control is only
        /// taken out of the grid, so its instance and state remain. Any other index leaves the grid
        /// as it is.
        /// </summary>
        private void Ribbon_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = Ribbon.SelectedIndex;
            if (index == INDEX_TRASPASOS)
            {
                addChildToMainGrid(ucChildTraspasos);
                IsModeForm = false;
            }
            if (index == INDEX_NOTIFICACIONES)
            {
                addChildToMainGrid(ucChildNotificaciones);
                IsModeForm = false;
            }
            if (index == INDEX_CONCILIACIONES)
            {
                addChildToMainGrid(ucChildConciliaciones);
                IsModeForm = false;
            }
        }







        /// <summary>
        /// Clearing first keeps at most one child in the grid and detaches the reused controls, so
        /// the same instance can be added again later without already having a parent; a null
        /// argument just empties the grid.
        /// </summary>
        private void addChildToMainGrid(UserControl ucChild)
        {
            mainGrid.Children.Clear();
            if (ucChild != null)
            {
                mainGrid.Children.Add(ucChild);
            }
        }
    }
}

/*
 * Hosts a remission form and a return form in one window and swaps them in the main grid when the
 * ribbon tab changes. The constructor fetches both controllers and builds both form controls once,
 * so changing tabs reattaches the same instance instead of rebuilding it. On load the window
 * becomes its own DataContext, binds Ctrl+S to a shared command, passes any preloaded line items
 * to the forms and shows the remission form. Each save button validates the form's view model
 * before calling Save, and the Ctrl+S command always goes through the remission save.
 */
using Sylania.CatalogoFacturacion;
using Model.Entities;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.ComponentModel;

namespace Sylania.InventarioRotativo
{
    /// <summary>
    /// Interaction logic for SingleDocumentosInventarioRotativo.xaml
    /// </summary>
    public partial class SingleDocumentosInventarioRotativo : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Static, so every instance of this window shares one command and the gestures added to it
        /// in the Loaded handler.
        /// </summary>
        public static RoutedCommand MyCommand = new RoutedCommand();

        /// <summary>
        /// Ribbon tab indices: 0 shows the remission form, 1 the return form.
        /// </summary>
        private const int INDEX_REMISION = 0;
        private const int INDEX_DEVOLUCION = 1;
        /// <summary>
        /// Each form is created once and kept, so switching tabs back and forth reuses the same
        /// control.
        /// </summary>
        private UCFormFacturaRemision ucChildFormRemision;
        private UCFormFacturaDevolucion ucChildFormDevolucion;
        private Controller.FaseII.FacturaRemisionController facturaRemisionController;
        private Controller.FaseII.FacturaDevolucionController  facturaDevolucionController;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The window starts in form mode, so isFormEnabled starts Visible and isFormDisabled
        /// Collapsed, as the IsModeForm setter would set them.
        /// </summary>
        private bool isModeForm = true;
        private Visibility isFormDisabled = Visibility.Collapsed;
        private Visibility isFormEnabled = Visibility.Visible;
        /// <summary>
        /// Both lists are read once in the Loaded handler, so they must be set before the window
        /// loads to reach the forms.
        /// </summary>
        public List<AltaFacturaRemisionSae_Partida> PartidasDefaultRemision { get; set; }
        public List<AltaFacturaDevolucionSae_Partida> PartidasDefaultDevolucion { get; set; }

        public SingleDocumentosInventarioRotativo()
        {
            InitializeComponent();
            // Controllers are obtained first because each form control takes its controller in its
            // constructor.
            facturaRemisionController = Controller.FaseII.FacturaRemisionController.getInstance();
            facturaDevolucionController = Controller.FaseII.FacturaDevolucionController.getInstance();
            ucChildFormRemision = new CatalogoFacturacion.UCFormFacturaRemision(facturaRemisionController);
            ucChildFormDevolucion = new CatalogoFacturacion.UCFormFacturaDevolucion(facturaDevolucionController);
            this.Loaded += SingleRemision_Loaded;            
        }

        private void SingleRemision_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = this;
            // Ctrl+S is routed through MyCommand to CommandBinding_Executed.
            MyCommand.InputGestures.Add(new KeyGesture(Key.S, ModifierKeys.Control));
            // Line items are handed over before the remission form is shown.
            addPartidasDefault();
            addChildToMainGrid(ucChildFormRemision);
        }

        private void addPartidasDefault()
        {
            // With the null-conditional, a null list compares as not greater than 0, so both null
            // and empty lists are skipped and the form's own PartidasPrecargadas is left
            // untouched.
            if (PartidasDefaultRemision?.Count > 0)
            {
                ucChildFormRemision.PartidasPrecargadas = this.PartidasDefaultRemision;
            }

            if (PartidasDefaultDevolucion?.Count > 0)
            {
                ucChildFormDevolucion.PartidasPrecargadas = this.PartidasDefaultDevolucion;
            }
        }

        private void guardarRemision_Click(object sender, RoutedEventArgs e)
        {
            // Save runs only if the view model passes IsValidForSave; otherwise a warning lists
            // the client, seller and line-item checks.
            if (ucChildFormRemision.VMFacturaRemisionSae.IsValidForSave())
            {
                bool result = ucChildFormRemision.Save();
                // A false result from Save shows no message here.
                if (result == true)
                {
                    MessageBox.Show("Factura Guardada con éxito.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            else
            {
                MessageBox.Show("No se puede guardar la remision, revise los siguientes puntos. \n* Seleccione un cliente valido. \n* Seleccione el vendedor.\n* Agregue partidas a la remision", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void guardarDevolucion_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as the remission save, against the return form's view model.
            if (ucChildFormDevolucion.VMFacturaDevolucionSae.IsValidForSave())
            {
                bool result = ucChildFormDevolucion.Save();
                if (result == true)
                {
                    MessageBox.Show("Devolucion Guardada con éxito.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            else
            {
                MessageBox.Show("No se puede guardar la devolucion, revise los siguientes puntos. \n* Seleccione un cliente valido. \n* Seleccione el vendedor.\n* Agregue partidas a la remision", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Ctrl+S saves the remission form even when the return tab is the one shown.
            guardarRemision_Click(sender, e);
        }

        private void Ribbon_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An index other than 0 or 1 leaves the grid as it is.
            int selectedIndex = Ribbon.SelectedIndex;

            if (selectedIndex == INDEX_REMISION)
            {
                addChildToMainGrid(ucChildFormRemision);
            }

            if (selectedIndex == INDEX_DEVOLUCION)
            {
                addChildToMainGrid(ucChildFormDevolucion);
            }
        }

        private void addChildToMainGrid(UserControl ucChild)
        {
            // Clearing first keeps at most one form in the grid; null leaves it empty.
            mainGrid.Children.Clear();
            if (ucChild != null)
            {
                mainGrid.Children.Add(ucChild);
            }
        }

        public void notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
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
                    // The two visibilities always stay opposite, following IsModeForm.
                    IsFormEnabled = IsModeForm == true ? Visibility.Visible : Visibility.Collapsed;
                    IsFormDisabled = IsModeForm == false ? Visibility.Visible : Visibility.Collapsed;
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
    }
}

/*
 * Shows the rotating-inventory list in the window's main grid, exports the same product list to an
 * Excel file behind a progress dialog, and passes the ribbon's difference and remission buttons on
 * to the list control. On load the window fetches its controller, becomes its own DataContext,
 * hands ProductosDefault to the list control and shows that control if the first ribbon tab is
 * selected. IsModeForm drives two opposite Visibility properties that the XAML can bind to.
 */
using Sylania.Zentedor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Sylania.InventarioRotativo
{
    /// <summary>
    /// Interaction logic for DashboardInventarioRotativo.xaml
    /// </summary>
    public partial class DashboardInventarioRotativo : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts false, which is why isFormDisabled starts Visible and isFormEnabled starts
        /// Collapsed, matching what the IsModeForm setter would produce.
        /// </summary>
        private bool isModeForm;
        private Visibility isFormDisabled = Visibility.Visible;
        private Visibility isFormEnabled = Visibility.Collapsed;
        /// <summary>
        /// Ribbon tab index that shows the inventory list; addFirstChild compares the ribbon's
        /// SelectedIndex against it.
        /// </summary>
        private int INDEX_INVENTARIO_ROTATIVO = 0;
        /// <summary>
        /// Built once in the constructor and reused, so the list control outlives any swap of the
        /// grid's content.
        /// </summary>
        private UCListaInventarioRotativo usListaInventarioRotativo;
        private Controller.FaseII.InventarioRotativoController controller;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Given to the list control only once, in the Loaded handler, so it should be set before
        /// the window loads; the Excel export reads it again at click time.
        /// </summary>
        public List<Model.Entities.InventarioRotativo> ProductosDefault { get; set; }
        public DashboardInventarioRotativo()
        {
            InitializeComponent();
            usListaInventarioRotativo = new UCListaInventarioRotativo();
            this.Loaded += DashboardInventarioRotativo_Loaded;
        }

        private void DashboardInventarioRotativo_Loaded(object sender, RoutedEventArgs e)
        {
            // The controller is obtained on the first load only and kept for the export handler.
            if(controller == null){
                controller = Controller.FaseII.InventarioRotativoController.getInstance();
            }
            // Bindings in the XAML, such as IsFormEnabled and IsFormDisabled, resolve against this
            // window.
            this.DataContext = this;
            usListaInventarioRotativo.Registros = ProductosDefault;
            // Runs after Registros is assigned, so the control is placed in the grid already
            // holding the product list.
            addFirstChild();
        }

        private void imprimir_Click(object sender, RoutedEventArgs e)
        {
            // Taken at click time, before the save dialog opens, so the report date does not
            // depend on how long the user or the export takes.
            DateTime fechaInventario = DateTime.Now;
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.Filter = "Excel Worksheets 2007(*.xlsx)|*.xlsx";

            // Cancelling the save dialog ends the handler without exporting.
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var path = saveFileDialog.FileName;
                DialogProgress dialog = new DialogProgress();
                // Captured by both lambdas: Action sets it and Callback reads it, so the message
                // shown is correct only if DialogProgress runs Callback after Action has finished.
                bool success = false;

                // Makes this window the owner of the progress dialog.
                dialog.Owner = Window.GetWindow(this);
                dialog.Action = () =>
                {
                    success = controller.generarReporteXls(ProductosDefault, fechaInventario, path);
                };

                dialog.Callback = () =>
                {
                    if (success)
                    {
                        MessageBox.Show("Reporte guardado con éxito.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Information);
                    }else
                    {
                        MessageBox.Show("Error al generar reporte.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                };

                dialog.ShowDialog();
            }
        }

        private void addFirstChild()
        {
            // Any index other than INDEX_INVENTARIO_ROTATIVO leaves the grid unchanged.
            int selectedIndex = RibbonInventarioRotativo.SelectedIndex;

            if (selectedIndex == INDEX_INVENTARIO_ROTATIVO)
            {
                addChildToMainGrid(usListaInventarioRotativo);               
            }
        }

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        public void notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        private void addChildToMainGrid(UserControl ucChild)
        {
            // Clearing first keeps at most one child in the grid; passing null leaves it empty.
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
                // Setting the same value raises no notification and leaves both visibilities as
                // they are.
                if (value != isModeForm)
                {
                    isModeForm = value;
                    notify("IsModeForm");
                    // The two visibilities always stay opposite: true gives IsFormEnabled Visible
                    // and IsFormDisabled Collapsed, false the reverse.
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

        private void mostrarDiferencias_Click(object sender, RoutedEventArgs e)
        {
            // Both ribbon actions are handled entirely by the list control.
            usListaInventarioRotativo.mostrarDiferencias();
        }

        private void generarRemision_Click(object sender, RoutedEventArgs e)
        {
            usListaInventarioRotativo.generarRemision();
        }
    }
}

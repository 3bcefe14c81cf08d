/*
 * Hosts one child control at a time in mainGrid and switches between the client and supplier lists
 * and their edit forms. The four children are created once in Loaded and reused. A form is reset
 * through its IsSave flag and its bound object before being shown. IsModeForm drives the two
 * Visibility properties IsFormEnabled and IsFormDisabled, which it publishes through
 * PropertyChanged. Bindings can see them because the window sets itself as its own DataContext.
 * Ribbon tab 0 selects clients and tab 1 selects suppliers, and saving or cancelling a form
 * returns to its list.
 */
using Model.Entities;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Controller;
using System.Windows.Input;
using System;

namespace Sylania.Catalogos
{
    public partial class DashboardCatalogos : Window, INotifyPropertyChanged
    {
        // modos de formulario
        private bool isModeForm;
        /// <summary>
        /// These start as the visibilities for IsModeForm false. The IsModeForm setter does nothing
        /// when the value does not change, so these initial values must match its default.
        /// </summary>
        private Visibility isFormDisabled = Visibility.Visible;
        private Visibility isFormEnabled = Visibility.Collapsed;

        // hijos del dashboard
        private UCListaClientes ucChildClientes;
        /// <summary>
        /// Created once and kept, so a list or form keeps its state while another child is shown.
        /// </summary>
        private UCListaProveedores ucChildProveedores;
        private UCFormClientes ucChildFormClientes;
        private UCFormProveedor ucChildFormProveedor;

        // Controladores
        private ClienteSaeController clienteController;
        private ProveedorSaeController proveedorController;

        /// <summary>
        /// Compared against Ribbon.SelectedIndex, so these must follow the order of the ribbon
        /// tabs.
        /// </summary>
        int INDEX_CLIENTE = 0;
        int INDEX_PROVEEDOR = 1;

        public event PropertyChangedEventHandler PropertyChanged;

        public DashboardCatalogos()
        {
            InitializeComponent();

            // Obtained through getInstance, as the Clientes window also does. The same controller
            // is then passed to the list and form for each entity.
            clienteController = ClienteSaeController.getInstance();
            proveedorController = ProveedorSaeController.getInstance();
            Loaded += DashboardCatalogos_Loaded;
        }

        void DashboardCatalogos_Loaded(object sender, RoutedEventArgs e)
        {
            // Set here so that bindings to IsModeForm, IsFormEnabled and IsFormDisabled resolve
            // against this window.
            DataContext = this;


            #region "load childs"
            // Proveedores
            if (ucChildFormProveedor == null) ucChildFormProveedor = new UCFormProveedor(proveedorController);
            // The null checks stop children from being rebuilt and double-click handlers from
            // being attached twice if Loaded is raised again.
            if (ucChildProveedores == null)
            {
                ucChildProveedores = new UCListaProveedores(proveedorController);
                ucChildProveedores.datagridProveedores.MouseDoubleClick += DatagridProveedores_MouseDoubleClick;
            }
            // Clientes
            if (ucChildFormClientes == null) ucChildFormClientes = new UCFormClientes(clienteController);
            if (ucChildClientes == null)
            {
                ucChildClientes = new UCListaClientes(clienteController);
                ucChildClientes.datagridClientes.MouseDoubleClick += DatagridClientes_MouseDoubleClick;
            }
            #endregion

            Ribbon.SelectionChanged += Ribbon_SelectionChanged;
            // Called directly to show the list for the initial tab. The handler never reads its
            // event args, so null is acceptable.
            Ribbon_SelectionChanged(Ribbon, null);
        }

        #region "Event Handler's"
        /// <summary>
        /// Double click en lista clientes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DatagridClientes_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (ucChildClientes.datagridClientes.SelectedItem != null)
            {
                ClienteErp cliente = ucChildClientes.datagridClientes.SelectedItem as ClienteErp;
                // IsSave false puts the form in edit mode for the selected client. The client is
                // assigned before the form is placed in mainGrid.
                ucChildFormClientes.IsSave = false;
                ucChildFormClientes.Cliente = cliente;

                addChildToMainGrid(ucChildFormClientes);
                IsModeForm = true; // muestra form controls
            }
        }

        /// <summary>
        /// Double click en a lista proveedores.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DatagridProveedores_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (ucChildProveedores.datagridProveedores.SelectedItem != null)
            {
                ProveedorErp proveedor = ucChildProveedores.datagridProveedores.SelectedItem as ProveedorErp;
                ucChildFormProveedor.IsSave = false;
                ucChildFormProveedor.Proveedor = proveedor;

                addChildToMainGrid(ucChildFormProveedor);
                IsModeForm = true; // muestra form controls
            }
        }

        /// <summary>
        /// Muestra el formulario para guardar o actualizar un nuevo Proveedor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nuevoProveedor_Click(object sender, RoutedEventArgs e)
        {
            // A new supplier starts with IsSave true and no Proveedor. The two control methods run
            // after that reset, so they start from the new state rather than the last edited
            // supplier.
            ucChildFormProveedor.IsSave = true;
            ucChildFormProveedor.Proveedor = null;
            ucChildFormProveedor.inicializarUsersControls();
            ucChildFormProveedor.displayUsersControls();

            addChildToMainGrid(ucChildFormProveedor);
            IsModeForm = true; // muestra form controls
        }

        /// <summary>
        /// Muestra el formulario para guardar o actualizar un nuevo Cliente.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nuevoCliente_Click(object sender, RoutedEventArgs e)
        {
            ucChildFormClientes.IsSave = true;
            ucChildFormClientes.Cliente = null;
            ucChildFormClientes.inicializarUsersControls();
            ucChildFormClientes.displayUsersControls();

            addChildToMainGrid(ucChildFormClientes);
            IsModeForm = true; // muestra form controls
        }

        /// <summary>
        /// Clic boton cancelar en form cliente.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelarCliente_Click(object sender, RoutedEventArgs e)
        {
            // Leaves form mode without saving and shows the list again. The form keeps its data
            // until the next new or edit action resets it.
            IsModeForm = false;
            addChildToMainGrid(ucChildClientes);
        }

        /// <summary>
        /// Click boton cancelar en formulario proveedor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelarProveedor_Click(object sender, RoutedEventArgs e)
        {
            IsModeForm = false;
            addChildToMainGrid(ucChildProveedores);
        }

        private void guardarCliente_Click(object sender, RoutedEventArgs e)
        {
           // If Save reports failure, the form stays on screen in form mode, so the user can
           // correct the data.
           bool success = ucChildFormClientes.Save();
           if (success.Equals(true))
           {
                // Loading is set before the list is placed back in mainGrid.
                ucChildClientes.Loading = true;
                addChildToMainGrid(ucChildClientes);
                IsModeForm = false;
           }
        }

        private void guardarProveedor_Click(object sender, RoutedEventArgs e)
        {
            bool success = ucChildFormProveedor.Save();
            if (success.Equals(true))
            {
                ucChildProveedores.Loading = true;
                addChildToMainGrid(ucChildProveedores);
                IsModeForm = false;
            }
        }

        private void Ribbon_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = Ribbon.SelectedIndex;
            // Any ribbon change leaves form mode and discards the form on screen without saving.
            // For an index other than 0 or 1, mainGrid keeps its current child.
            IsModeForm = false;

            if (index == INDEX_CLIENTE)
            {
                addChildToMainGrid(ucChildClientes);
            }

            if (index == INDEX_PROVEEDOR)
            {
                addChildToMainGrid(ucChildProveedores);
            }
        }

        private void btnAutoRellenarCliente_Click(object sender, RoutedEventArgs e)
        {
            // Writes fixed sample values into the client bound to the form, then rebuilds the
            // controls so the values appear.
            ucChildFormClientes.Cliente.NOMBRE = "Nombre";

            ucChildFormClientes.Cliente.apellido_p = "Apellido M";
            ucChildFormClientes.Cliente.apellido_m = "Apellido P";

            ucChildFormClientes.Cliente.RFC = "1234567";
            ucChildFormClientes.Cliente.CURP = "curp";

            ucChildFormClientes.Cliente.CALLE = "Calle";
            ucChildFormClientes.Cliente.NUMINT = "17";
            ucChildFormClientes.Cliente.NUMEXT = "13";
            ucChildFormClientes.Cliente.CRUZAMIENTOS = "Entre";
            ucChildFormClientes.Cliente.CRUZAMIENTOS2 = "y Calle";

            ucChildFormClientes.Cliente.telefono_casa = "0001";
            ucChildFormClientes.Cliente.telefono_cel = "0002";

            ucChildFormClientes.Cliente.telefono_contacto = "0003";
            ucChildFormClientes.Cliente.telefono_trabajo = "0004";

            ucChildFormClientes.Cliente.EMAILPRED = "mimail@.dominion.com";
            ucChildFormClientes.Cliente.CLASIFIC = "1";
            ucChildFormClientes.Cliente.CVE_ZONA = "1";

            ucChildFormClientes.Cliente.CUENTA_CONTABLE = "prueba1234567";

            ucChildFormClientes.Cliente.ife = "ife0001233";
            ucChildFormClientes.Cliente.TIPO_CLIENTE = "PUB";

            ucChildFormClientes.inicializarUsersControls();
            ucChildFormClientes.displayUsersControls();
        }

        private void buscarCliente_Click(object sender, RoutedEventArgs e)
        {
            DialogBuscar dialog = new DialogBuscar();
            dialog.Owner = Window.GetWindow(this);

            // The search runs only when the dialog returns true. Cancelling or closing the dialog
            // leaves the list as it is.
            if (dialog.ShowDialog() == true)
            {
                string search = dialog.StringToSearch;

                ucChildClientes.search(search);
            }
        }

        private void buscarProveedor_Click(object sender, RoutedEventArgs e)
        {
            DialogBuscar dialog = new DialogBuscar();
            dialog.Owner = Window.GetWindow(this);

            if (dialog.ShowDialog() == true)
            {
                string search = dialog.StringToSearch;

                ucChildProveedores.search(search);
            }
        }

        private void refrescarClientes_Click(object sender, RoutedEventArgs e)
        {
            // Delegates to the list control, which decides what data the grid shows.
            ucChildClientes.refreshDataGrid();
        }

        private void refrescarProveedores_Click(object sender, RoutedEventArgs e)
        {
            ucChildProveedores.refreshDataGrid();
        }

        private void btnAutoRellenarProveedor_Click(object sender, RoutedEventArgs e)
        {
            // Writes fixed sample values into the supplier bound to the form, then rebuilds the
            // controls so the values appear.
            ucChildFormProveedor.Proveedor.NOMBRE = "Nombre";

            ucChildFormProveedor.Proveedor.apellido_p = "Apellido M";
            ucChildFormProveedor.Proveedor.apellido_m = "Apellido P";

            ucChildFormProveedor.Proveedor.RFC = "1234567";
            ucChildFormProveedor.Proveedor.CURP = "curp";

            ucChildFormProveedor.Proveedor.CALLE = "Calle";
            ucChildFormProveedor.Proveedor.NUMINT = "17";
            ucChildFormProveedor.Proveedor.NUMEXT = "13";
            ucChildFormProveedor.Proveedor.CRUZAMIENTOS = "Entre";
            ucChildFormProveedor.Proveedor.CRUZAMIENTOS2 = "y Calle";

            ucChildFormProveedor.Proveedor.telefono_casa = "0001";
            ucChildFormProveedor.Proveedor.telefono_cel = "0002";

            ucChildFormProveedor.Proveedor.telefono_contacto = "0003";
            ucChildFormProveedor.Proveedor.telefono_trabajo = "0004";

            ucChildFormProveedor.Proveedor.EMAILPRED = "mimail@.dominion.com";
            ucChildFormProveedor.Proveedor.CLASIFIC = "1";
            ucChildFormProveedor.Proveedor.CVE_ZONA = "1";

            ucChildFormProveedor.Proveedor.CUENTA_CONTABLE = "prueba1234567";

            ucChildFormProveedor.Proveedor.ife = "ife0001233";
            ucChildFormProveedor.Proveedor.tipo_actividad = "PUB";

            ucChildFormProveedor.inicializarUsersControls();
            ucChildFormProveedor.displayUsersControls();
        }

        private void btnBuildXmlProveedor_Click(object sender, RoutedEventArgs e)
        {
            // Uses the Windows Forms folder picker. The using block disposes it once the XML
            // attempt has finished.
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                System.Windows.Forms.DialogResult result = dialog.ShowDialog();
                string path = dialog.SelectedPath;

                string msg = "";
                // buildXml's boolean result alone decides whether the success or error message is
                // shown.
                bool isBuilded = ucChildFormProveedor.buildXml(path);
                if (isBuilded)
                {
                    MessageBox.Show(String.Format("Archivo generado con éxito.[{0}]",msg),
                            "",
                            MessageBoxButton.OK,
                            MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show("Error al generar reporte.", "Fenix",
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }
            }
        }

        private void btnBuildXmlCliente_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as the supplier version, but with the client form's buildXml.
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                System.Windows.Forms.DialogResult result = dialog.ShowDialog();
                string path = dialog.SelectedPath;

                string msg = "";
                bool isBuilded = ucChildFormClientes.buildXml(path);
                if (isBuilded)
                {
                    MessageBox.Show(
                        String.Format("Archivo generado con éxito.[{0}]",msg),
                        "",
                        MessageBoxButton.OK,
                        MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show("Error al generar reporte.", "Fenix",
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }
            }
        }
        #endregion

        /// <summary>
        /// Añade el control de usuario al maingrid
        /// </summary>
        /// <param name="ucChild"></param>
        private void addChildToMainGrid(UserControl ucChild)
        {
            // Clearing first keeps at most one child in mainGrid. A null argument leaves the grid
            // empty.
            mainGrid.Children.Clear(); // solo hay un hijo a la vez.
            if (ucChild != null) {
                mainGrid.Children.Add(ucChild);
            }
        }

        #region "Properties"
        /// <summary>
        /// The setter keeps the two visibilities opposite. Setting true gives IsFormEnabled Visible
        /// and IsFormDisabled Collapsed, and setting false gives the reverse.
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
                    IsFormDisabled = IsModeForm == false ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        public Visibility IsFormEnabled
        {
            get { return isFormEnabled; }
            set
            {
                // The equality check skips notifications when nothing changes, and stops the
                // IsModeForm setter from raising events twice.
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
        #endregion

        /// <summary>
        /// Avisa los cambios en el valor de las propiedades
        /// </summary>
        /// <param name="propName"></param>
        public void notify(string propName)
        {
            // PropertyChanged is null until a binding subscribes, so the check avoids calling an
            // event with no handlers.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}

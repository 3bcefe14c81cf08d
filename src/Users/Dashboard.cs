/*
 * Hosts the users screen in a window. A single content grid shows either the user list or the user
 * form, and it is swapped by tab changes, list double-clicks and the button handlers. On load the
 * window takes the shared UsersController instance and builds one list control and one form
 * control, which are reused for the window's lifetime. IsModeForm records which of the two is
 * showing and drives two opposite Visibility properties. These are published through
 * PropertyChanged, with the window as its own DataContext, so bindings can follow them.
 */
using Controller.FaseII;
using Sylania.Catalogos;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.Users
{
    /// <summary>
    /// Interaction logic for Dashboard.xaml
    /// </summary>
    public partial class Dashboard : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Names of the three dashboards. VMUser.changePuesto lowercases them to match job names
        /// and module-group descriptions.
        /// </summary>
        public const string DASHBOARD_CEDIS = "Cedis";
        public const string DASHBOARD_SUCURSAL = "Sucursal";
        public const string DASHBOARD_CONSOLIDADO = "Consolidado";

        /// <summary>
        /// Index of the ribbon tab that shows the user list; Ribbon_SelectionChanged compares
        /// against it.
        /// </summary>
        private int INDEX_USERS = 0;

        /// <summary>
        /// Backing field of IsModeForm. False matches the list shown on load and the initial
        /// IsFormEnabled and IsFormDisabled values.
        /// </summary>
        private bool isModeForm = false;
        /// <summary>
        /// Both children are created once on load and reused; the form is refilled through its
        /// VMUser rather than rebuilt.
        /// </summary>
        private UCListUsers ucChildUsers;
        private UCFormUser ucChildFormUser;

        /// <summary>
        /// Public, so it can be set before the window loads. If it is still null, Loaded takes
        /// UsersController.getInstance().
        /// </summary>
        public UsersController controller;
        public Dashboard()
        {
            InitializeComponent();
            this.Loaded += Dashboard_Loaded;
        }

        private void Dashboard_Loaded(object sender, RoutedEventArgs e)
        {
            // Making the window its own DataContext lets bindings reach IsModeForm, IsFormEnabled
            // and IsFormDisabled.
            this.DataContext = this;

            // Each piece is created only if missing, so a second Loaded event neither rebuilds the
            // controls nor attaches the double-click handler twice.
            if (controller == null)
            {
                controller = UsersController.getInstance();
            }

            if (ucChildUsers == null)
            {
                ucChildUsers = new UCListUsers(controller);
                ucChildUsers.datagridUsers.MouseDoubleClick += DatagridUsers_MouseDoubleClick;
            }

            if (ucChildFormUser == null)
            {
                ucChildFormUser = new UCFormUser(controller);
            }
            
            addChildToMainGrid(ucChildUsers);
        }

        private void DatagridUsers_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Opens the double-clicked row in the form in preview mode. A double-click with no
            // Usuario selected does nothing.
            DataGrid grid = sender as DataGrid;
            Model.Entities.Usuario usuario = grid.SelectedItem as Model.Entities.Usuario;
            if (usuario != null)
            {
                ucChildFormUser.IsSave = true;
                ucChildFormUser.IsModePreview = true;
                // A fresh VMUser is made, then its new Usuario is swapped for the grid's own
                // object, so form edits act on the same instance the list shows.
                ucChildFormUser.VMUser = ViewModel.VMUser.create();
                ucChildFormUser.VMUser.User = usuario;
                addChildToMainGrid(ucChildFormUser);
                IsModeForm = true;
            }
        }


        private void Ribbon_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int indexTab = Ribbon.SelectedIndex;
            // Only the users tab reacts. Selecting any other tab leaves the grid and IsModeForm
            // unchanged.
            if (indexTab == INDEX_USERS)
            {
                addChildToMainGrid(ucChildUsers);
                IsModeForm = false;
            }
            
        }
        private void regresarUsuarios_Click(object sender, RoutedEventArgs e)
        {
            IsModeForm = false;
            ucChildUsers.Loading = true;
            addChildToMainGrid(ucChildUsers);
            
        }

        private void nuevoUser_Click(object sender, RoutedEventArgs e)
        {
            // A new user gets a fresh VMUser whose Usuario starts ACTIVO (see VMUser.create), and
            // the form opens in edit mode rather than preview.
            ucChildFormUser.VMUser = ViewModel.VMUser.create();
            ucChildFormUser.IsSave = true;
            ucChildFormUser.IsModePreview = false;
            addChildToMainGrid(ucChildFormUser);
            IsModeForm = true;
        }

        private void buscarUser_Click(object sender, RoutedEventArgs e)
        {

            // The dialog starts with an empty search text; cancelling it leaves the list as it is.
            DialogBuscar dialog = new DialogBuscar("");
            dialog.Owner = Window.GetWindow(this);
            if (dialog.ShowDialog() == true)
            {
                string nombreUsuario = dialog.StringToSearch;
                ucChildUsers.search(nombreUsuario);
            }
        }

        private void guardarUser_Click(object sender, RoutedEventArgs e)
        {

            // After a successful save, the form is reset to a blank user for the next entry. On
            // failure this handler leaves the form untouched.
            if (ucChildFormUser.Save())
            {
                ucChildFormUser.VMUser = ViewModel.VMUser.create();
                ucChildFormUser.reloadeForm();
            }
        }

        /// <summary>
        /// Saves the user in the form as suspended, as Guardar saves it, then shows the list read again.
        /// </summary>
        private void suspenderUser_Click(object sender, RoutedEventArgs e)
        {
            // This Usuario may be the same object the list shows (see the double-click handler).
            // The old status is kept so a failed save can put it back and the list isn't left
            // showing SUSPENDIDO.
            Model.Entities.Usuario usuario = ucChildFormUser.VMUser.User;
            string estatus = usuario.Estatus;
            usuario.Estatus = Model.Entities.Usuario.SUSPENDIDO;
            if (ucChildFormUser.Save())
            {
                regresarUsuarios_Click(sender, e);
            }
            else
            {
                usuario.Estatus = estatus;
            }
        }

        private void addChildToMainGrid(UserControl ucChild)
        {
            // Clearing first keeps only one child in the grid at a time; a WPF element can have
            // only one parent, and the reused controls are moved in and out this way. Passing null
            // just empties the grid.
            mainGrid.Children.Clear();
            if (ucChild != null)
            {
                mainGrid.Children.Add(ucChild);
            }
        }

        public bool IsModeForm
        {
            get
            {
                return isModeForm;
            }
            set
            {
                // Setting the same value again raises no notification.
                if (value != isModeForm)
                {
                    isModeForm = value;
                    notify("IsModeForm");
                    // Keeps the two visibilities opposite. True gives IsFormEnabled Visible and
                    // IsFormDisabled Collapsed; false gives the reverse.
                    IsFormEnabled = !IsModeForm ? Visibility.Collapsed : Visibility.Visible;
                    IsFormDisabled = IsModeForm ? Visibility.Collapsed : Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Initial values match IsModeForm being false.
        /// </summary>
        private Visibility isFormDisabled = Visibility.Visible;
        private Visibility isFormEnabled = Visibility.Collapsed;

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
                    isFormEnabled = value;
                    notify("IsFormEnabled");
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
                    isFormDisabled = value;
                    notify("IsFormDisabled");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void notify(string propName)
        {
            // The event is raised only when something is subscribed; a null event means there are
            // no listeners.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}

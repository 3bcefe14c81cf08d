/*
 * User edit form control. On load it rebuilds the module tree from three controller lists, clears
 * the password boxes, fills the position combo box and binds the form to VMUser.User. A new user
 * with Id 0 gets the first position, while an existing user gets its stored position reselected
 * and each module's check state set from its permissions. Save copies the password and position
 * name, validates, joins the selected modules with commas, stores the user through the controller
 * and reports the result. VMUser must be assigned before the control loads, since reloadeForm
 * reads both its RootList and its User.
 */
using Controller.FaseII;
using Sylania.ViewModel;
using Model.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;

namespace Sylania.Users
{
    /// <summary>
    /// Interaction logic for ucformuser.xaml
    /// </summary>
    public partial class UCFormUser : UserControl
    {
        private UsersController controller;
        public bool IsModePreview
        {
            get;
            set;
        }
        public bool IsSave
        {
            get;
            set;
        }
        public VMUser VMUser
        {
            get;
            set;
        }

        public UCFormUser(UsersController controller)
        {
            this.InitializeComponent();
            this.controller = controller;
            // Every Loaded rebuilds the tree and resets the selections, so checkbox changes not
            // yet saved are lost on a reload.
            this.Loaded += (sender, e) => this.reloadeForm();
        }


        public bool Save()
        {
            bool result = false;
            Puesto puesto = cbPuestos.SelectedItem as Puesto;
            VMUser.User.Password = passwordBox.Password;
            // An empty string is stored when no position is selected.
            VMUser.User.Puesto = puesto?.Nombre ?? "";
            if (VMUser.isValid(passwordBoxConfirmacion.Password))
            {
                // Only the modules VMUser reports as selected are kept. For example, two ticked
                // modules A and B give "A,B".
                VMUser.User.Modulos = string.Join(",",VMUser.ModulosSeleccionados);
                result = controller.save(VMUser.User);
                if (result)
                {
                    System.Windows.MessageBox.Show("Usuario guardado con éxito.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    System.Windows.MessageBox.Show(string.Format("Error al guardar usuario: {0}", controller.getLogErrores()), "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            else
            {
                System.Windows.MessageBox.Show("Rellene los campos correctamente. \n* La longitud de nombre y la contraseña deben ser mayor a cinco caracteres.\n* Las contraseñas deben coincidir.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            return result;
        }
        public void reloadeForm() {
            // The tree is built first so that RootList exists before the permission loop below
            // reads it.
            setModulos();
            passwordBox.Password = "";
            passwordBoxConfirmacion.Password = "";
            cbPuestos.SelectionChanged += CbPuestos_SelectionChanged;
            cbPuestos.ItemsSource = controller.getPuestos();
            // For a non-empty list this fires the handler for the first position. For an existing
            // user, that selection is then replaced below.
            cbPuestos.SelectedIndex = 0;
            // An existing user shows its own position and modules, not those of the first position.
            if (VMUser.User.Id != 0)
            {
                // If no position name matches, FirstOrDefault yields null and the selection is
                // cleared. The handler then skips changePuesto.
                cbPuestos.SelectedItem = cbPuestos.Items.Cast<Puesto>().FirstOrDefault(p => p.Nombre == VMUser.User.Puesto);
                // Running after the position is reselected lets the user's own permissions decide
                // each item's IsSelected last, tested through each item's Tag.
                VMUser.RootList.SelectMany(r => r.Items).ToList().ForEach(i => i.IsSelected = VMUser.User.HasPermission(i.Tag));
            }
            DataContext = VMUser.User;
        }

        private void CbPuestos_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection, such as an unmatched stored position, leaves the modules
            // untouched.
            if (cbPuestos.SelectedItem != null) {
                Puesto puesto = cbPuestos.SelectedItem as Puesto;
                VMUser.changePuesto(puesto);
            }
        }

        private void setModulos() {
            // The order in which the roots are added fixes the indexes that expandNode is called
            // with below.
            List<RootItemSelectable> allRoots = new List<RootItemSelectable>();
            RootItemSelectable rootCedis = new RootItemSelectable(true, Dashboard.DASHBOARD_CEDIS);
            RootItemSelectable rootSucursal = new RootItemSelectable(true, Dashboard.DASHBOARD_SUCURSAL);
            RootItemSelectable rootConsolidado = new RootItemSelectable(true, Dashboard.DASHBOARD_CONSOLIDADO);
            rootCedis.Items = controller.getModulosCedis();
            rootSucursal.Items = controller.getModulosSucursal();
            rootConsolidado.Items = controller.getModulosConsolidado();
            allRoots.Add(rootCedis);
            allRoots.Add(rootSucursal);
            allRoots.Add(rootConsolidado);
            
            VMUser.RootList = allRoots;
            treeModulos.ItemsSource = VMUser.RootList;
            // Refresh and UpdateLayout force the tree to generate its item containers now. Without
            // them, ContainerFromItem in expandNode could return null.
            treeModulos.Items.Refresh();
            treeModulos.UpdateLayout();
            // Indexes 0, 1 and 2 are the cedis, sucursal and consolidado roots, in the order added
            // above.
            expandNode(allRoots[0]);
            expandNode(allRoots[1]);
            expandNode(allRoots[2]);
        }

        private void expandNode(RootItemSelectable rootNode)
        {
            // The as cast yields null if no container has been generated yet; the node is then
            // left collapsed.
            TreeViewItem item = treeModulos.ItemContainerGenerator.
                                     ContainerFromItem(rootNode) as TreeViewItem;
            if (item != null)
            {
                item.IsExpanded = true;
            }
        }
    }
}

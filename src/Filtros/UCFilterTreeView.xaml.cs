/*
 * Hosts a tree of three filter roots (lines, providers, categories) built from product records,
 * letting the user add, remove, search and reorder each root's entries. On load it collects the
 * distinct trimmed values of each field from `Productos` as the option lists for new entries,
 * creates default roots if none were supplied, and binds the tree. Choosing a value in an entry
 * under the root at index 0 clears the other two roots and refills them with only the values that
 * co-occur in products with that root's chosen entries. The order of `RootList` therefore decides
 * which dimension drives the narrowing, and moving a root up changes it.
 */
using Controller.FaseII;
using Sylania.Catalogos;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace Sylania.Filtros
{
    /// <summary>
    /// Interaction logic for UCFilterTreeView.xaml
    /// </summary>
    public partial class UCFilterTreeView : UserControl
    {
        /// <summary>
        /// Full distinct value lists for each field, filled on load and handed to every new entry
        /// of the matching root.
        /// </summary>
        private List<ItemSelectable> lineas = null;
        private List<ItemSelectable> proveedores = null;
        private List<ItemSelectable> categorias = null;

        /// <summary>
        /// Source records for both the option lists and the narrowing queries; set by the
        /// constructor and read only after `Loaded`.
        /// </summary>
        public List<RegistroReporteMultialmacen> Productos { get; set; }
        /// <summary>
        /// Root nodes shown by the tree; index 0 is the root whose selections narrow the others,
        /// and most code assumes at least three roots.
        /// </summary>
        public List<RootItemSelectable> RootList { get; set; }

        public UCFilterTreeView(FiltroInve filtro, List<RegistroReporteMultialmacen> productos, List<RootItemSelectable> root)
        {
            InitializeComponent();
            Productos = productos;
            RootList = root;
            this.Loaded += UCFiltroTabAvanzado_Loaded;
        }

        /// <summary>
        /// Runs on every `Loaded` event, which WPF can raise again when the control re-enters the
        /// visual tree, so the option lists are rebuilt and the tree rebound each time.
        /// `FirstOrDefault` on a group never yields null because groups are never empty.
        /// </summary>
        private void UCFiltroTabAvanzado_Loaded(object sender, RoutedEventArgs e)
        {
            //Todos los items
            this.lineas = this.Productos.GroupBy(p => p.LIN_PROD).Select(g => new ItemSelectable(g.FirstOrDefault().LIN_PROD.Trim(), false)).ToList();
            this.proveedores = this.Productos.GroupBy(p => p.CVE_PROV).Select(g => new ItemSelectable(g.FirstOrDefault().CVE_PROV.Trim(), false)).ToList();
            this.categorias = this.Productos.GroupBy(p => p.CVE_PROVCAT).Select(g => new ItemSelectable(g.FirstOrDefault().CVE_PROVCAT.Trim(), false)).ToList();

            // Only creates default roots when the constructor received none; a supplied root list
            // is kept as it is.
            setAllLineas();

            // Binds the tree and expands the roots; this must follow `setAllLineas`, which may
            // just have created `RootList`.
            refreshTreeView();
        }

        private void setAllLineas()
        {
            try
            {
                // A non-null list is left untouched, including its order and existing entries.
                if (RootList == null)
                {
                    this.RootList = new List<RootItemSelectable>();
                    RootItemSelectable lineas = new RootItemSelectable(true, "Lineas");
                    RootItemSelectable proveedores = new RootItemSelectable(true, "Proveedores");
                    RootItemSelectable categorias = new RootItemSelectable(true, "Categorias");

                    lineas.Items = new System.Collections.ObjectModel.ObservableCollection<ItemSelectable>();
                    proveedores.Items = new System.Collections.ObjectModel.ObservableCollection<ItemSelectable>();
                    categorias.Items = new System.Collections.ObjectModel.ObservableCollection<ItemSelectable>();

                    // Added in the order Proveedores, Categorias, Lineas, so by default provider
                    // selections drive the narrowing of categories and lines.
                    RootList.Add(proveedores);
                    RootList.Add(categorias);
                    RootList.Add(lineas);
                }
            }catch (Exception ex)
            {
                // A failure is only written to the console, so `RootList` may stay partly built.
                Console.WriteLine(String.Format("Ex: {0}", ex));
            }
        }

        public bool saveCurrentFilter()
        {
            bool result = false;

            // The search dialog is reused as a name prompt; the name is read from its text box,
            // not from `StringToSearch`.
            var dialog = new DialogBuscar("");
            dialog.Owner = Window.GetWindow(this);
            // `ShowDialog` returns `bool?`, so a cancelled or closed dialog leaves `result` false
            // without any message.
            if (dialog.ShowDialog() == true)
            {
                string name = dialog.txtSearch.Text;

                // A blank or all-space name is rejected before anything is saved.
                if ( string.IsNullOrEmpty(name.Trim()) )
                {
                    MessageBox.Show("Escriba un nombre valido para este filtro.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                FiltroFavoritoController fadoritoController = FiltroFavoritoController.getInstance();
                // Saves the whole root list, so root order and every current entry are stored with
                // the filter.
                result = fadoritoController.save(this.RootList, name);
                if ( !result )
                {
                    MessageBox.Show("Error al guardar filtro.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }

            return result;
        }

        private void btnAddChild_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            // The button's data context is the root it belongs to; the description must match
            // exactly one of the three names used in `setAllLineas`, or no entry is added.
            RootItemSelectable rootItem = btn.DataContext as RootItemSelectable;

            if (rootItem.Description.Equals("Lineas"))
            {
                // New entries start with an empty description and the root's full option list, and
                // are skipped by narrowing until a value is chosen.
                rootItem.Items.Add(new ItemSelectable("", true, lineas));
            }

            if (rootItem.Description.Equals("Proveedores"))
            {
                rootItem.Items.Add(new ItemSelectable("", true, proveedores));
            }

            if (rootItem.Description.Equals("Categorias"))
            {
                rootItem.Items.Add(new ItemSelectable("", true, categorias));
            }

            // Expands the root so the new entry is visible right away.
            expandNode(rootItem);
        }

        private void expandNode(RootItemSelectable rootNode)
        {
            // The container only exists once the TreeView has generated it. Before layout, or for
            // a root not in the tree, ContainerFromItem returns null; the view's item style then
            // expands the roots.
            TreeViewItem item = treeFilter.ItemContainerGenerator.ContainerFromItem(rootNode) as TreeViewItem;
            if (item != null) item.IsExpanded = true;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            ItemSelectable itemChild = cb.DataContext as ItemSelectable;

            ItemSelectable selectedItem = cb.SelectedItem as ItemSelectable;

            try
            {
                RootItemSelectable root = getParentRoot(itemChild);

                // Only entries under the root at index 0 trigger narrowing; the `== true`
                // comparison also treats a null root (entry in no root) as no match.
                if (root?.Description.Equals(RootList[0].Description) == true)
                {
                    string text = selectedItem?.Description;
                    // The combo writes its text back only when it loses focus, so the entry being
                    // edited takes the chosen value here, before narrowing reads it.
                    itemChild.Description = text;
                    refreshTreeView(root, text);
                }

            }catch(Exception ex)
            {
                // Any exception is shown in full in a message box rather than rethrown.
                MessageBox.Show(String.Format("Error: {0}", ex));
            }
        }

        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                ComboBox cb = sender as ComboBox;

                ItemSelectable itemChild = cb.DataContext as ItemSelectable;

                ItemSelectable selectedItem = cb.SelectedItem as ItemSelectable;

                RootItemSelectable root = getParentRoot(itemChild);

                // Return re-applies narrowing with the current selection; unlike the selection
                // handler it does not write the description back, so it relies on the value the
                // entry already holds.
                if (root?.Description.Equals(RootList[0].Description) == true && selectedItem != null)
                {
                    if (e.Key == Key.Return)
                    {
                        string text = selectedItem.Description;
                        refreshTreeView(root, text);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Error: {0}", ex));
            }
        }

        /// <summary>
        /// Checks roots 0, 1 and 2 in that order, and a later match overwrites an earlier one.
        /// Returns null when the entry is in none of them; with fewer than three roots the index
        /// error is caught and whatever was found so far is returned.
        /// </summary>
        private RootItemSelectable getParentRoot(ItemSelectable item)
        {
            RootItemSelectable result = null;
            try
            {
                int indexItem = RootList[0].Items.IndexOf(item);
                if (indexItem >= 0)
                {
                    result = RootList[0];
                }

                indexItem = RootList[1].Items.IndexOf(item);
                if (indexItem >= 0)
                {
                    result = RootList[1];
                }

                indexItem = RootList[2].Items.IndexOf(item);
                if (indexItem >= 0)
                {
                    result = RootList[2];
                }
            }catch (Exception)
            {
                Console.WriteLine("error");
            }
            return result;
        }

        /// <summary>
        /// Callers pass only the root at index 0, so clearing indexes 1 and 2 empties exactly the
        /// two roots refilled below. Example: Lineas first with entries A and B, and products
        /// (A,P1,C1), (A,P2,C1), (B,P1,C2) give Proveedores P1, P2 and Categorias C1, C2.
        /// </summary>
        private void refreshTreeView(RootItemSelectable root, string text)
        {
            this.RootList[1].Items.Clear();
            this.RootList[2].Items.Clear();

            if (root.Description.Equals("Lineas"))
            {
                refreshProveedoresByLinea(root, text);
                refreshCategoriasByLinea(root, text);
            }

            if (root.Description.Equals("Proveedores"))
            {
                refreshLineasByProv(root, text);
                refreshCategoriasByProv(root, text);
            }

            if (root.Description.Equals("Categorias"))
            {
                refreshProveedoresByCat(root, text);
                refreshLineasByCat(root, text);
            }
        }

        /// <summary>
        /// Looks the target root up by name and adds only values whose description is not already
        /// there, so matches from several selected entries merge into one list without repeats.
        /// </summary>
        private void addSubRango(List<ItemSelectable> subRango, string headerRoot)
        {
            foreach (ItemSelectable itemP in subRango)
            {
                RootItemSelectable root = getRootBy(headerRoot);

                if (root.Items.Where(i => i.Description == itemP.Description).Count() == 0)
                {
                    root.Items.Add(itemP);
                }
            }
        }

        /// <summary>
        /// For each chosen line, takes the products whose trimmed line equals it and adds one
        /// provider entry per distinct provider code. Each added entry carries the full provider
        /// option list. The five sibling methods below follow the same pattern for the other field
        /// pairs.
        /// </summary>
        private void refreshProveedoresByLinea(RootItemSelectable root, string text)
        {
            foreach (ItemSelectable item in root.Items)
            {
                // An entry just added with "Agregar" has an empty Description until a value is
                // chosen in it, and it narrows nothing until then.
                if (string.IsNullOrEmpty(item.Description))
                {
                    continue;
                }

                // The match compares trimmed values on both sides, but the added description is
                // the untrimmed field taken from the first product of each group.
                List<ItemSelectable> subRango = this.Productos.Where(p => p.LIN_PROD.Trim() == item.Description.Trim())
                                .GroupBy(p => p.CVE_PROV).Select(p => new ItemSelectable(p.FirstOrDefault().CVE_PROV, true, proveedores)).ToList();

                addSubRango(subRango, "Proveedores");
            }
        }

        private void refreshProveedoresByCat(RootItemSelectable root, string text)
        {
            foreach (ItemSelectable item in root.Items)
            {
                if (string.IsNullOrEmpty(item.Description))
                {
                    continue;
                }

                List<ItemSelectable> subRango = this.Productos.Where(p => p.CVE_PROVCAT.Trim() == item.Description.Trim())
                                .GroupBy(p => p.CVE_PROV).Select(p => new ItemSelectable(p.FirstOrDefault().CVE_PROV, true, proveedores)).ToList();

                addSubRango(subRango, "Proveedores");
            }
        }

        private void refreshLineasByProv(RootItemSelectable root, string text)
        {
            foreach (ItemSelectable item in root.Items)
            {
                if (string.IsNullOrEmpty(item.Description))
                {
                    continue;
                }

                List<ItemSelectable> subRango = this.Productos.Where(p => p.CVE_PROV.Trim() == item.Description.Trim())
                                .GroupBy(p => p.LIN_PROD).Select(p => new ItemSelectable(p.FirstOrDefault().LIN_PROD, true, lineas)).ToList();

                addSubRango(subRango, "Lineas");
            }
        }

        private void refreshLineasByCat(RootItemSelectable root, string text)
        {
            foreach (ItemSelectable item in root.Items)
            {
                if (string.IsNullOrEmpty(item.Description))
                {
                    continue;
                }

                List<ItemSelectable> subRango = this.Productos.Where(p => p.CVE_PROVCAT.Trim() == item.Description.Trim())
                                .GroupBy(p => p.LIN_PROD).Select(p => new ItemSelectable(p.FirstOrDefault().LIN_PROD, true, lineas)).ToList();

                addSubRango(subRango, "Lineas");
            }
        }

        private void refreshCategoriasByLinea(RootItemSelectable root, string text)
        {
            foreach (ItemSelectable item in root.Items)
            {
                if (string.IsNullOrEmpty(item.Description))
                {
                    continue;
                }

                List<ItemSelectable> subRango = this.Productos.Where(p => p.LIN_PROD.Trim() == item.Description.Trim())
                                .GroupBy(p => p.CVE_PROVCAT).Select(p => new ItemSelectable(p.FirstOrDefault().CVE_PROVCAT, true, categorias)).ToList();

                addSubRango(subRango, "Categorias");
            }
        }

        private void refreshCategoriasByProv(RootItemSelectable root, string text)
        {
            foreach (ItemSelectable item in root.Items)
            {
                if (string.IsNullOrEmpty(item.Description))
                {
                    continue;
                }

                List<ItemSelectable> subRango = this.Productos.Where(p => p.CVE_PROV.Trim() == item.Description.Trim())
                                .GroupBy(p => p.CVE_PROVCAT).Select(p => new ItemSelectable(p.FirstOrDefault().CVE_PROVCAT, true, categorias)).ToList();

                addSubRango(subRango, "Categorias");
            }
        }

        /// <summary>
        /// Returns the first root whose description equals `name` exactly, or null when none does.
        /// </summary>
        private RootItemSelectable getRootBy(string name)
        {
            RootItemSelectable result = null;

            for (int i = 0; i < RootList.Count; i++)
            {
                if (this.RootList[i].Description.Equals(name))
                {
                    result = RootList[i];
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Removes the entry from one root if present; an out-of-range root index is caught and
        /// only logged.
        /// </summary>
        private void tryRemoveItem(ItemSelectable itemSelectable, int indexRoot)
        {
            try
            {
                var indexToDelete = RootList[indexRoot].Items.IndexOf(itemSelectable);
                if (indexToDelete >= 0)
                {
                    RootList[indexRoot].Items.RemoveAt(indexToDelete);
                }
            }catch (Exception ex)
            {
                Console.WriteLine("error");
            }
        }

        private void btnRemoveItem_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            ItemSelectable selectable = btn.DataContext as ItemSelectable;

            // The button only knows its entry, not its root, so every root is tried. Removing an
            // entry does not re-run narrowing on the other roots.
            tryRemoveItem(selectable, 0);
            tryRemoveItem(selectable, 1);
            tryRemoveItem(selectable, 2);
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            var rootSel = btn.DataContext as RootItemSelectable;
            // Moving a root to index 0 makes its entries the ones that narrow the others; the tree
            // is rebound because `RootList` is a plain list that raises no change notifications.
            MoveNodeUp(rootSel);

            refreshTreeView();
        }

        private void btnCleanChilds_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            var rootSel = btn.DataContext as RootItemSelectable;

            // Empties only this root; the other roots keep the values they were last narrowed to.
            rootSel.Items.Clear();
            refreshTreeView();
        }

        private void btnSearchInCurrentChild_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            var rootSel = btn.DataContext as RootItemSelectable;
            var myDialog = new DialogBuscar("Filtro:");
            myDialog.Owner = Window.GetWindow(this);
            if (myDialog.ShowDialog() == true)
            {
                // Case-insensitive substring match; non-matching entries are removed from the root
                // rather than hidden, and refilling the same collection keeps the tree bound to
                // it.
                var res = rootSel.Items.Where(i => i.Description.ToLower().Contains(myDialog.StringToSearch.ToLower())).ToList();

                rootSel.Items.Clear();
                foreach (ItemSelectable itemSel in res)
                {
                    rootSel.Items.Add(itemSel);
                }
            }
        }

        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            var combobox = sender as ComboBox;
            // `PART_EditableTextBox` is the standard template part of an editable ComboBox;
            // forcing upper case makes typed text match the option values.
            var txtBoxBuscador = combobox.Template.FindName("PART_EditableTextBox", combobox) as TextBox;
            txtBoxBuscador.CharacterCasing = CharacterCasing.Upper;
        }

        private void MoveNodeUp(RootItemSelectable node)
        {
            int currentIndex = RootList.IndexOf(node);
            // Index 0 cannot move up, and a node not in the list gives -1, so both cases leave the
            // order unchanged.
            if (currentIndex > 0) // the topmost node is at index 0
            {
                RootList.RemoveAt(currentIndex);
                RootList.Insert(currentIndex - 1, node);
            }
        }

        private void refreshTreeView()
        {
            // Reassigning the source and calling `Refresh` is needed because reordering a `List`
            // does not notify the tree.
            treeFilter.ItemsSource = RootList;
            treeFilter.Items.Refresh();

            // Expands exactly three roots, so `RootList` must hold at least three.
            expandNode(RootList[0]);
            expandNode(RootList[1]);
            expandNode(RootList[2]);
        }
    }
}

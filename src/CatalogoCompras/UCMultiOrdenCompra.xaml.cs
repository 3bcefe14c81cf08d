/*
 * Hosts several purchase-order forms, one per supplier, each reached through its own ribbon tab.
 * On load a tab is built for each form in FormOrdenes, and the ribbon's selected index is used to
 * find the matching form, so tabs and forms must stay in the same order. Switching tabs swaps that
 * form into mainGrid. Saving first fills in forms that were never opened, then confirms all orders
 * through a summary dialog and a yes/no prompt, saves them as one batch through the controller,
 * and hands the results to @continue. FormOrdenes must be set before the control loads.
 */
using Sylania.Orden;
using Sylania.ViewModel;
using System.Windows.Controls.Ribbon;
using Model.Entities;
using Controller.FaseII;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;

namespace Sylania.CatalogoCompras
{
    /// <summary>
    /// Interaction logic for UCMultiOrdenCompra.xaml
    /// </summary>
    public partial class UCMultiOrdenCompra : UserControl
    {
        MultiOrdenComprasController controller;
        public List<UCFormOrdenCompra> FormOrdenes { get; set; }
        /// <summary>
        /// Callback that receives the save results; it is invoked directly, so it must be assigned
        /// before a save is confirmed.
        /// </summary>
        public  Action<List<ResultSaveOrdenCompra>> @continue;
        public UCMultiOrdenCompra()
        {
            InitializeComponent();
            this.Loaded += DialogMultiOrdenCompra_Loaded;
            controller = MultiOrdenComprasController.getInstance();
        }

        private void DialogMultiOrdenCompra_Loaded(object sender, RoutedEventArgs e)
        {
            // Each tab gets its own Save and Observaciones buttons, but all of them share the same
            // handlers, which find their form through the ribbon's selected index rather than
            // through the clicked button.
            foreach (var formsOden in FormOrdenes)
            {
                var ribbonTabSupplier = new RibbonTab();

                var ribbonButtonSave = new RibbonButton()
                {
                    Label = "Guardar",
                    LargeImageSource = new BitmapImage(new Uri(@"../Art/rbSave.png", UriKind.Relative)),
                    SmallImageSource = new BitmapImage(new Uri(@"../Art/rbSave.png", UriKind.Relative))
                };

                var ribbonButtonComment = new RibbonButton()
                {
                    Label = "Observaciones",
                    LargeImageSource = new BitmapImage(new Uri(@"../Art/rbComment.png", UriKind.Relative)),
                    SmallImageSource = new BitmapImage(new Uri(@"../Art/rbComment.png", UriKind.Relative))
                };
                ribbonButtonSave.Click += RibbonButtonSave_Click;
                ribbonButtonComment.Click += RibbonButtonComment_Click;

                var ribbonGroupSave = new RibbonGroup() { Header = "Acciones Generales", Items = { ribbonButtonSave } };
                var ribbonObservaciones = new RibbonGroup() { Header = "Observaciones", Items = { ribbonButtonComment } };

                // The null-conditional chain means a form without a default supplier gets the
                // header "Prov: " with an empty key instead of throwing.
                ribbonTabSupplier.Header = string.Format("Prov: {0}", formsOden?.ProveedorDefault?.Clave?.Trim());
                ribbonTabSupplier.ContextualTabGroupHeader = "Ordenes Agrupadas Por Proveedor";
                ribbonTabSupplier.Items.Add(ribbonGroupSave);
                ribbonTabSupplier.Items.Add(ribbonObservaciones);

                RibbonCompras.Items.Add(ribbonTabSupplier);
            }
            RibbonCompras.SelectionChanged += RibbonCompras_SelectionChanged;
        }

        private void RibbonButtonSave_Click(object sender, RoutedEventArgs e)
        {
            int selectedIndex = RibbonCompras.SelectedIndex;
            var currentForm = FormOrdenes.ElementAt(selectedIndex);
            // Forms whose tab was never opened build their order now.
            FormOrdenes.Where(f => f.VMOrdenCompraSae == null).ToList().ForEach(f => f.Reset());
            // After the reset above, every form has a view model, so each one contributes its
            // OrdenSae to the summary, in FormOrdenes order.
            List<AltaOrdenCompraSae> ordenes = FormOrdenes.Select(f => f.VMOrdenCompraSae.OrdenSae).ToList();

  
            var dialogTotal = new DialogMultiTotalOrdenCompra(ordenes);
            dialogTotal.Owner = Window.GetWindow(this);
            // ShowDialog blocks until the summary dialog sets its DialogResult; a false or null
            // result means cancel, and nothing is saved.
            bool? result = dialogTotal.ShowDialog();
            if (result == true) {
                MessageBoxResult res = MessageBox.Show("Se guardaran todas las ordenes, ¿Desea continuar?: ",
                "Fenix", MessageBoxButton.YesNo, MessageBoxImage.Asterisk);

                if (res == MessageBoxResult.Yes) {
                    // The documents that are saved come from DocumentoSae, not from the OrdenSae
                    // list shown in the summary; the as cast yields null for a document of another
                    // type.
                    var docs = FormOrdenes.Select(f => f.VMOrdenCompraSae.DocumentoSae as AltaOrdenCompraSae).ToList();
                    Usuario user = SingletonSession.Usuario;
                    // The whole batch is saved under the current session user, and the result list
                    // goes straight to the caller's callback.
                    var listResults = controller.saveAll(docs, user);
                    @continue(listResults);
                }
             
            }
           
           
         
        }

        private void RibbonButtonComment_Click(object sender, RoutedEventArgs e)
        {
            int selectedIndex = RibbonCompras.SelectedIndex;
            var currentForm = FormOrdenes.ElementAt(selectedIndex);
            // Opens the observations dialog on the selected tab's order, owned by this control's
            // window.
            bool modifyObservaciones = DialogObservaciones.showDialogObservacion(currentForm.VMOrdenCompraSae.OrdenSae.Observacion, Window.GetWindow(this));
        }

        private void RibbonCompras_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int selectedIndex = RibbonCompras.SelectedIndex;
            var currentForm = FormOrdenes.ElementAt(selectedIndex);
            // Marks the form as running inside the multi-order host before it is shown.
            currentForm.IsModeMultiOrden = true;
            addChildToMainGrid(currentForm);
        }
        void addChildToMainGrid(UserControl ucChild) {
            // Clearing first means only the selected form is ever a child of mainGrid; a null
            // child leaves the grid empty.
            mainGrid.Children.Clear();
            if (ucChild != null) {
                mainGrid.Children.Add(ucChild);
            }
           
            
        }
       
    }
}

/*
 * Edits one bulletin and its product rows in a grid, then saves and prints it through the
 * BupController passed in by the dashboard. The dashboard assigns VMBup before showing the
 * control. The Loaded handler binds the form to VMBup.Bup and its products, and makes a new
 * bulletin editable or a saved one read-only. Rows get their product from a lookup, either by
 * pressing Enter in the fourth column or through a row button, and branches and dates are chosen
 * in dialogs. Save drops rows without branches, stores the bulletin and prints it to a PDF shown
 * in a HostPdf window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using Model.Entities;
using Sylania.CatalogoFacturacion;
using Sylania.Helpers;
using Sylania.ViewModel;
using Sylania.Sucursales;
using Sylania.Reports;
using System.IO;

namespace Sylania.Bup
{
    /// <summary>
    /// Lógica de interacción para UCFormBUP.xaml
    /// </summary>
    public partial class UCFormBUP : UserControl
    {
        private Controller.FaseII.BupController controller;
        /// <summary>
        /// The dashboard's loadForm sets this to true; imprimir shows the PDF only when it is true.
        /// </summary>
        public bool IsSave { get; set; }
        /// <summary>
        /// The dashboard assigns this before the control is shown, and every handler here reads the
        /// bulletin through it.
        /// </summary>
        public VMBup VMBup { get; set; }

        public UCFormBUP(Controller.FaseII.BupController controller)
        {
            InitializeComponent();
            this.controller = controller;
            this.Loaded += UCFormBUP_Loaded;
        }

        /// <summary>
        /// With no view model, or a new one, an editable bulletin gets the next folio and a default
        /// set of branches; a saved bulletin set by the dashboard leaves the grid read-only.
        /// </summary>
        private void UCFormBUP_Loaded(object sender, RoutedEventArgs e)
        {
            // Id 0 marks an unsaved bulletin. Loaded runs each time the dashboard re-adds this
            // control, so an unsaved bulletin gets its folio and the branches 16, 23 and 26 set
            // again on every display.
            if (VMBup == null || VMBup.Bup.Id == 0)
            {
                VMBup = VMBup ?? new VMBup(null);
                VMBup.Bup.Folio = controller.getLastFolio();
                mainGrid.IsEnabled = true;
                VMBup.setSucursales(new List<string>() { "16", "23", "26" });
            }
            else
            {
                mainGrid.IsEnabled = false;
            }
            // The form binds to the bulletin itself, while the grid reads its product collection
            // directly.
            this.DataContext = VMBup.Bup;
            dgProductos.ItemsSource = VMBup.Bup.Productos;
        }

        private void dgProductos_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row_Loaded is attached as each row is prepared and removes itself after its first
            // run, so each prepared row moves focus to its first cell and starts editing once; a
            // row added by btnAddProduct_Click is ready for typing.
            e.Row.Loaded += Row_Loaded;
        }
        private void Row_Loaded(object sender, RoutedEventArgs e)
        {
            DataGridRow dgRow = (DataGridRow)sender;
            dgRow.Loaded -= Row_Loaded;
            // GetCell can return null; editing is still begun on the grid's current cell.
            DataGridCell cell = DataGridHelper.GetCell(dgProductos, dgRow, 0);
            if (cell != null) cell.Focus();
            dgProductos.BeginEdit();
        }
        public bool Save()
        {
            bool isSaved = false;
            // setSucursales is called with no arguments before the prompt, whatever the user then
            // answers.
            VMBup.setSucursales();

            var mbr = MessageBox.Show("Se eliminaran los productos sin sucursales de destino,¿Desea continuar?",
                "Fenix",
                MessageBoxButton.YesNo,
                MessageBoxImage.Question);

            if (mbr == MessageBoxResult.Yes)
            {
                // Rows without destination branches are removed only after Yes, and before saving;
                // answering No saves nothing and returns false.
                VMBup.removeProductSinSucursal();
                isSaved = controller.save(VMBup.Bup);

                // Printing follows only a successful save; on failure the controller's log text is
                // shown instead.
                if (isSaved)
                    imprimir();
                else
                {
                    string error = controller.getLog();
                    MessageBox.Show(string.Format("Error al guardar Bup: {0}", error),
                        "Fenix",
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }

            }

            return isSaved;
        }

        public void imprimir()
        {
            // Without IsSave the user gets a refusal message and no PDF is written.
            if (IsSave)
            {
                // The PDF is written to one fixed path, and the viewer opens only if printPdf
                // reports success.
                string path = getPath();
                bool isOk = controller.printPdf(VMBup.Bup, path);
                if (isOk)
                {
                    HostPdf hp = new HostPdf(path);
                    hp.Owner = Window.GetWindow(this);
                    hp.ShowDialog();
                }
            }
            else
            {
                MessageBox.Show("No puede realizar esta acción",
                    "Fenix",
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
            }
        }


        private void btnAddProduct_Click(object sender, RoutedEventArgs e)
        {
            // A new row is added only when the last row holds a valid product; otherwise the last
            // row's first cell is selected so the user can complete it.
            if(VMBup.ValidLastProduct())
            {
                VMBup.addProducto();
            }
            else
            {
                MessageBox.Show("Debe asignar un producto valido al ultimo registro",
                    "Fenix",
                   MessageBoxButton.OK,
                   MessageBoxImage.Exclamation);
                int lastIndex = VMBup.Bup.Productos.Count - 1;
                DataGridHelper.SelectCellByIndex(dgProductos, lastIndex, 0);
            }
        }

        private string getPath()
        {
            // Example: a base directory of C:\App\ gives C:\App\bup.pdf, and every print reuses
            // this one file, overwriting the previous PDF.
            string localPath = System.AppDomain.CurrentDomain.BaseDirectory;
            string file = "bup.pdf";
            string path = System.IO.Path.GetFullPath(localPath + file);
            return path;
        }

        private void dgProductos_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                DataGrid dg = sender as DataGrid;
                // A current cell without a column gives -1, so Enter with no cell selected does
                // nothing.
                int column = dg.CurrentCell.Column?.DisplayIndex ?? -1;

                // Display index 3 is the fourth visible column, where the product key is typed;
                // reordering the columns changes which column triggers the lookup.
                if (column == 3)
                {
                    BoletinUnico_Producto bp = dg.CurrentItem as BoletinUnico_Producto;
                    if (bp != null)
                    {
                        // A key the controller knows is resolved without a dialog; an unknown or
                        // empty key opens the search dialog prefilled with what was typed.
                        if (controller.existClaveProducto(bp?.CVE_ART))
                            showDialogSelectorProducto(bp, bp.CVE_ART);
                        else
                            showDialogSelectorProducto(bp);

                        // Handled stays false, so the grid still processes Enter after the lookup.
                        e.Handled = false;
                    }
                }

            }
        }

        private void showDialogSelectorProducto(BoletinUnico_Producto producto, string claveProducto = "")
        {
            
            // The dialog is created in both branches; when a key is given it is never shown, and
            // only its buscarProducto lookup is used.
            DialogBuscadorProducto dbp = new DialogBuscadorProducto(producto.CVE_ART);
            if(string.IsNullOrEmpty(claveProducto))
            {
                dbp.Owner = Window.GetWindow(this);
                bool? selectedProduct = dbp.ShowDialog();
                if (selectedProduct == true)
                {
                    Model.Entities.ProductoOrdenCompra resultado = dbp.SelectedItem;
                    // Copies the chosen product into the existing row and marks the row as
                    // assigned.
                    AdapterProductoOrdenCompra.ConvertTo(resultado, producto);
                    producto.IsAssigned = true;
                }
            }
            else
            {
                Model.Entities.ProductoOrdenCompra resultado = dbp.buscarProducto(claveProducto);
                AdapterProductoOrdenCompra.ConvertTo(resultado, producto);
                producto.IsAssigned = true;
            }

        }

        private void btnSelectedSucursal_Click(object sender, RoutedEventArgs e)
        {
            DialogSelectedSucursal dss = new DialogSelectedSucursal();
            dss.Owner = Window.GetWindow(this);
            bool? dr = dss.ShowDialog();
            if(dr == true)
            {
                // Branches are applied only when the dialog returns true.
                VMBup.setSucursales(dss.SucursalesSeleccionadas);
            }
        }

        private void btnSelectedProduct_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            BoletinUnico_Producto bp = button.DataContext as BoletinUnico_Producto;

            // The row button passes no key, so it always opens the search dialog.
            showDialogSelectorProducto(bp);            
        }

        private void btnSelectedDates_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            BoletinUnico_Producto bp = button.DataContext as BoletinUnico_Producto;
            DialogSelectorFechas dsf = new DialogSelectorFechas(bp);
            dsf.Owner = Window.GetWindow(this);
            // The dialog result is not checked; the dialog works on the row object it is given.
            dsf.ShowDialog();
        }

        public void reimprimir()
        {
            try
            {
                // Reprinting is limited to bulletins opened from the list, which the dashboard
                // marks with IsModeUpdate; a new form gets a message instead.
                if (VMBup.IsModeUpdate)
                {
                    string path = getPath();
                    bool isOk = controller.printPdf(VMBup.Bup, path);
                    if (isOk)
                    {
                        HostPdf hp = new HostPdf(path);
                        hp.Owner = Window.GetWindow(this);
                        hp.ShowDialog();
                    }
                }
                else
                {
                    MessageBox.Show("Opción no disponible.",
                        "Fenix",
                        MessageBoxButton.OK,
                        MessageBoxImage.Exclamation);
                }
            }
            catch (Exception ex)
            {
                // Any failure while creating or showing the PDF is reported instead of thrown.
                MessageBox.Show(string.Format("Error al generar pdf. {0}", ex),
                    "Fenix",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }

        }

    }
}

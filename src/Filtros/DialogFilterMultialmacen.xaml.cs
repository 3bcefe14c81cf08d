/*
 * Filter dialog for RegistroReporteMultialmacen records with two tabs: a column filter
 * (UCFilterSymbol) and an advanced tree filter (UCFilterTreeView), which is given the products,
 * the category tree and a new FiltroInve. The constructor only stores its inputs. Both child
 * controls are created in the Loaded handler, so the button handlers depend on Loaded having run.
 * Accept and Cancel both copy the tree and the filter list back, and the caller tells them apart
 * only by DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Model.Entities;
using Controller.FaseII;
using System.Collections.ObjectModel;

namespace Sylania.Filtros
{
    /// <summary>
    /// Interaction logic for DialogFilterMultialmacen.xaml
    /// </summary>
    public partial class DialogFilterMultialmacen : Window
    {
        public DialogFilterMultialmacen(List<RegistroReporteMultialmacen> productos, List<RootItemSelectable> root, ObservableCollection<FiltroPropiedadValor> filtros)
        {
            InitializeComponent();
            Filtro = new FiltroInve();
            this.Productos = productos;
            this.Root = root;
            this.Filtros = filtros;
            this.Loaded += new RoutedEventHandler(DialogFilter_Loaded);
            // This instance exists only so getProperties can read its runtime type by reflection.
            myObject = new RegistroReporteMultialmacen();
        }
        public FiltroInve Filtro { get; set; }
        /// <summary>
        /// Totalidad de los productos a buscar
        /// </summary>
        public List<RegistroReporteMultialmacen> Productos { get; set; }
        /// <summary>
        /// Arbol de filtrado para la categoria
        /// </summary>
        public List<RootItemSelectable> Root { get; set; }

        private FilterSymbolController<RegistroReporteMultialmacen> controller; 

        private UCFilterSymbol ucFiltroColumna;
        private UCFilterTreeView ucFiltroAvanzado;
        private RegistroReporteMultialmacen myObject;
        public ObservableCollection<FiltroPropiedadValor> Filtros;

        private void DialogFilter_Loaded(object sender, RoutedEventArgs e)
        {
            // The controller is fetched here rather than in the constructor, and it must be set
            // before the symbols are requested below.
            if (controller == null)
            {
                controller = FilterSymbolController<RegistroReporteMultialmacen>.getInstance();
            }
            ucFiltroColumna = new UCFilterSymbol();
            ucFiltroAvanzado = new UCFilterTreeView(Filtro, Productos, Root);
            tabFiltroColumna.Children.Add(ucFiltroColumna);
            tabFiltroAvanzado.Children.Add(ucFiltroAvanzado);

            // The same collection object is handed over, so conditions the control adds or deletes
            // show up in the caller's collection directly, whichever button closes the dialog.
            ucFiltroColumna.Filtros = this.Filtros;
            ucFiltroColumna.Properties = getProperties();
            ucFiltroColumna.Symbols = getSymbols();

        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel still reads back the current tree and filter list, and only DialogResult
            // false marks the outcome.
            Root = ucFiltroAvanzado.RootList;
            this.Filtros = ucFiltroColumna.Filtros;
            this.DialogResult = false;
        }

        private void btnAccept_Click(object sender, RoutedEventArgs e)
        {
            Root = ucFiltroAvanzado.RootList;
            this.Filtros = ucFiltroColumna.Filtros;
            // Setting DialogResult closes a window shown with ShowDialog and makes ShowDialog
            // return this value.
            this.DialogResult = true;
        }

        private void btnSaveFiltro_Click(object sender, RoutedEventArgs e)
        {
            // Saving is handled by the tree control, and a false result shows no message here.
            bool saveOK = ucFiltroAvanzado.saveCurrentFilter();
            if (saveOK)
            {
                MessageBox.Show("El filtro actual ha sido guardado con éxito.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        private List<Symbol> getSymbols()
        {
            return controller.getSymbols().ToList();
        }

        private List<string> getProperties()
        {
            List<string> formList = new List<string>();
            // The public property names of RegistroReporteMultialmacen become the choices in the
            // column filter's property box.
            Type type = this.myObject.GetType();
            List<PropertyInfo> filterableActivos = new List<PropertyInfo>(type.GetProperties());
            foreach (PropertyInfo a in filterableActivos)
            {
                formList.Add(a.Name);
            }
            return formList;
        }
    }
}

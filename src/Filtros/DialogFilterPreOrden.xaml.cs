/*
 * Filter dialog for PreOrdenFenix records with a single column-filter tab. The constructor stores
 * the filter collection and a cache of records. On Loaded, it fetches the controller and hosts a
 * UCFilterSymbol. It gives that control the property names, the comparison symbols and, for each
 * property, the values that getUniqueValues returns from the cache, which the control offers when
 * that property is selected. Accept and Cancel copy the filter list back and set DialogResult to
 * true or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Model.Entities;
using Controller.FaseII;
using System.Collections.ObjectModel;

namespace Sylania.Filtros
{
    /// <summary>
    /// Interaction logic for DialogFilterPreOrden.xaml
    /// </summary>
    public partial class DialogFilterPreOrden : Window
    {
        public DialogFilterPreOrden(ObservableCollection<FiltroPropiedadValor> filtros, List<PreOrdenFenix> cache)
        {
            InitializeComponent();
            this.Filtros = filtros;
            this.cache = cache;
            this.Loaded += new RoutedEventHandler(DialogFilter_Loaded);
            myObject = new PreOrdenFenix();
        }
        private FilterSymbolController<PreOrdenFenix> controller;
        private UCFilterSymbol ucFiltroColumna;
        private PreOrdenFenix myObject;
        private List<PreOrdenFenix> cache;
        public ObservableCollection<FiltroPropiedadValor> Filtros;

        private void DialogFilter_Loaded(object sender, RoutedEventArgs e)
        {
            if (controller == null)
            {
                controller = FilterSymbolController<PreOrdenFenix>.getInstance();
            }
            ucFiltroColumna = new UCFilterSymbol();
            tabFiltroColumna.Children.Add(ucFiltroColumna);
            ucFiltroColumna.Filtros = this.Filtros;
            ucFiltroColumna.Properties = getProperties();
            ucFiltroColumna.Symbols = getSymbols();
            // This is built after the controller is set, because createDiccionario calls the
            // controller for each property.
            ucFiltroColumna.DiccionarioValores = createDiccionario();

        }

        /// <summary>
        /// Every name from getProperties becomes a key, which the control's lookup on property
        /// selection relies on. Assigning through the indexer overwrites an existing key instead of
        /// throwing.
        /// </summary>
        private Dictionary<string,List<string>> createDiccionario()
        {
            var diccionario = new Dictionary<string, List<string>>();
            var properties = getProperties();
            foreach (string property in properties)
            {
                diccionario[property] = controller.getUniqueValues(cache,property);
            }
            return diccionario;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel still copies the list back, so only DialogResult tells the caller the
            // outcome.
            this.Filtros = ucFiltroColumna.Filtros;
            this.DialogResult = false;
        }

        private void btnAccept_Click(object sender, RoutedEventArgs e)
        {
            this.Filtros = ucFiltroColumna.Filtros;
            this.DialogResult = true;
        }

        private List<Symbol> getSymbols()
        {
            return controller.getSymbols().ToList();
        }

        private List<string> getProperties()
        {
            List<string> formList = new List<string>();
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

/*
 * User control for building a list of filter conditions, each made of a property name, a
 * comparison symbol and a value. The host assigns Symbols, Properties, Filtros and optionally
 * DiccionarioValores. The control binds them to its boxes when its own Loaded fires, so they must
 * be set before then. Each added condition goes into Filtros, the collection the host passed in,
 * and the Delete key removes the selected one.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Model.Entities;

namespace Sylania.Filtros
{
    /// <summary>
    /// Interaction logic for UCFilterSymbol.xaml
    /// </summary>
    public partial class UCFilterSymbol : UserControl
    {
        public UCFilterSymbol()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(DialogFilterSymbol_Loaded);            
        }

        public List<Symbol> Symbols { get; set; }
        public List<string> Properties { get; set; }
        public ObservableCollection<FiltroPropiedadValor> Filtros { get; set; }
        public Dictionary<string, List<string>> DiccionarioValores { get; set; }
        void DialogFilterSymbol_Loaded(object sender, RoutedEventArgs e)
        {
            // A host that passed null still gets a working list, but it must read Filtros back to
            // see this new collection.
            if (Filtros == null) Filtros = new ObservableCollection<FiltroPropiedadValor>();
            cbProperties.ItemsSource = this.Properties;
            cbSymbols.ItemsSource = Symbols;
            lbFiltros.ItemsSource = this.Filtros;
        }

        private void lbFiltros_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete && lbFiltros.SelectedItem != null)
            {
                this.Filtros.Remove(lbFiltros.SelectedItem as FiltroPropiedadValor);
            }
        }
        private void txtValue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Return)
            {
                // Enter in the value box acts like the Add button, and the KeyEventArgs is passed
                // as the RoutedEventArgs that the handler expects.
                btnAddFilter_Click(sender, e);
            }
        }
        private void btnAddFilter_Click(object sender, RoutedEventArgs e)
        {
            // The checks run in order and stop at the first missing input, so only one message is
            // shown.
            if (cbProperties.SelectedItem == null)
            {  
                    MessageBox.Show("Seleccione una propiedad para realizar esta acción", "Sylania", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
            }

            if (cbSymbols.SelectedItem == null)
            {
                MessageBox.Show("Seleccione un simbolo de comparación para realizar esta acción", "Sylania", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // This reads Text rather than SelectedItem, so the value need not come from the
            // suggestion list.
            if (string.IsNullOrEmpty(cbValues.Text))
            {
                MessageBox.Show("Escriba un valor de comparación para realizar esta acción", "Sylania", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return; 
            }

            // Nothing checks for duplicates, so the same property, value and symbol can be added
            // twice.
            FiltroPropiedadValor filtroPropiedadValor = new FiltroPropiedadValor(cbProperties.SelectedItem as string, cbValues.Text,cbSymbols.SelectedItem as Symbol);
            this.Filtros.Add(filtroPropiedadValor);

        }

        private void cbProperties_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string propiedad = cbProperties.SelectedItem as string;
            // Without DiccionarioValores, as when DialogFilterMultialmacen hosts this control, the
            // value box gets no suggestion list.
            if (propiedad != null && DiccionarioValores != null)
            {
                // The indexer throws KeyNotFoundException if the selected name is not a key, so
                // every entry in Properties needs a key in the dictionary.
                var values = DiccionarioValores[propiedad];
                cbValues.ItemsSource = values;
            }
        }

    }
}

/*
 * A modal dialog that builds a product line code from four combo boxes. On load it fills four
 * lists with fixed codes, binds them to the combo boxes, and sets a new LineaProducto as the
 * DataContext. Accept closes the dialog with DialogResult true only when all four boxes have a
 * selection; otherwise it shows a warning and stays open. Callers read LineaProducto after the
 * dialog closes, and its getter rebuilds Linea from the current selections on every read.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Controller;
using Model.Abstract;
using Model.Concrete;
using Model.Entities;

namespace Sylania.Linea {
    /// <summary>
    /// Interaction logic for DialogFormLinea.xaml
    /// </summary>
    public partial class DialogFormLinea : Window {

        /// <summary>
        /// Backing field for LineaProducto; it is assigned only in the Loaded handler, so the
        /// property must not be read before the window has loaded.
        /// </summary>
        private LineaProducto lineaProducto;

        public DialogFormLinea() {
            InitializeComponent();
            // The lists are created here so that the Loaded handler can add to them and bind them.
            Areas = new List<string>();
            Deptos = new List<string>();
            Cats = new List<string>();
            Altas = new List<string>();
            this.Loaded += new RoutedEventHandler(DialogFormLinea_Loaded);
        }

        void DialogFormLinea_Loaded(object sender, RoutedEventArgs e) {
            LineaProducto = new LineaProducto();
            // Reading LineaProducto here runs its getter, which already writes Linea; with nothing
            // selected yet, every item formats as an empty string, so Linea starts as "".
            this.DataContext = LineaProducto;
            Areas.Add("S");
            Areas.Add("V");
            Areas.Add("P");
            Areas.Add("M");
            Areas.Add("I");
            // departamentos fijos hasta haber tabla extra con ellos.
            Deptos.Add("01");
            Deptos.Add("02");
            Deptos.Add("03");
            Deptos.Add("04");
            Cats.Add("L");
            Cats.Add("B");
            Cats.Add("N");
            Cats.Add("P");
            Cats.Add("X");
            Altas.Add("T");
            Altas.Add("C");

            // Binding happens after the lists are filled, and the lists are plain List<string>, so
            // items added later would not appear in the combo boxes.
            cbAreas.ItemsSource = Areas;
            cbDeptos.ItemsSource = Deptos;
            cbCats.ItemsSource = Cats;
            cbAlta.ItemsSource = Altas;
        }

        private void btnAceptar_Click(object sender, RoutedEventArgs e) {
            // All four selections are required because LineaProducto concatenates them, and a
            // missing one would give a shorter code.
            if (cbAreas.SelectedItem != null && cbDeptos.SelectedItem != null && cbCats.SelectedItem != null && cbAlta.SelectedItem != null)
                this.DialogResult = true;
            else
                MessageBox.Show("Error al formar la linea de produccion.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e) { this.DialogResult = false; }

        public List<string> Areas { get; private set; }

        public List<string> Deptos { get; private set; }

        public List<string> Cats { get; private set; }

        public List<string> Altas { get; private set; }

        public LineaProducto LineaProducto {
            get {

                // For example, the selections S, 02, B and T give "S02BT".
                lineaProducto.Linea = String.Format("{0}{1}{2}{3}", cbAreas.SelectedItem,
                                                                    cbDeptos.SelectedItem,
                                                                    cbCats.SelectedItem,
                                                                    cbAlta.SelectedItem);                
                return lineaProducto; 
            }
            private set { lineaProducto = value; }
        }
    }
}

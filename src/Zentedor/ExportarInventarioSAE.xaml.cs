/*
 * Lets the user load inventory records through ExportarInventarioController and save the loaded
 * list as a CSV or XLSX file. A search fills the shared inves field inside a DialogProgress Action
 * and binds it to the grid in the Callback. Both export handlers read that same field, so a search
 * has to load rows before either export does anything. The controller is created once, in the
 * Loaded handler, with a SQL-backed repository. Each long call goes through a modal DialogProgress
 * owned by this window: its Action does the work and its Callback reports the outcome.
 */
using Controller;
using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Zentedor
{
    /// <summary>
    /// Interaction logic for ExportarInventarioSAE.xaml
    /// </summary>
    public partial class ExportarInventarioSAE : Window
    {
        /// <summary>
        /// Created in the Loaded handler; every button handler assumes it is already set.
        /// </summary>
        ExportarInventarioController controller;
        /// <summary>
        /// The last loaded inventory. It is null until a search runs, and each new search replaces
        /// it as a whole.
        /// </summary>
        List<Inve> inves;

        public ExportarInventarioSAE()
        {
            InitializeComponent();
            Loaded += VentasSAE_Loaded;
        }

        private void VentasSAE_Loaded(object sender, RoutedEventArgs e)
        {
            if(controller == null) {
                controller = new ExportarInventarioController(new SqlInveRepository());
            }
        }

        private void btnSearchVentas_Click(object sender, RoutedEventArgs e)
        {
            try {
                var dialog = new DialogProgress();
                dialog.Owner = Window.GetWindow(this);
                // The Callback reads inves, which only this Action assigns, so the Callback relies
                // on the Action having finished first.
                dialog.Action = () => inves = controller.getInves().ToList();
                dialog.Callback = () => {
                    dgVentas.ItemsSource = inves;
                    // When nothing was loaded, inves?.Count is null and String.Format prints it as
                    // an empty string, so the message starts with a blank count.
                    MessageBox.Show(String.Format("{0} Registro(s) cargado(s) con éxito.", inves?.Count),
                        "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                };
                dialog.ShowDialog();
            } catch (Exception ex) {
                MessageBox.Show(String.Format("Error al buscar inventario: {0}", ex), "FENIX", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnCsv_Click(object sender, RoutedEventArgs e)
        {
            // With no search yet, inves?.Count is null and the lifted comparison null > 0 is
            // false. The click is then ignored silently, just as it is for an empty list.
            if (inves?.Count > 0) {
                var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                saveFileDialog.Filter = "Csv files (*.csv)|*.csv";

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    var dialog = new DialogProgress();
                    dialog.Owner = Window.GetWindow(this);
                    // Starts as false, so the Callback shows the error message unless the
                    // controller call returns true.
                    bool result = false;
                    // The file name is copied out before the Action is built, so the Action uses
                    // only this captured string.
                    string path = saveFileDialog.FileName;

                    dialog.Action = () => {
                        // DateTime.Now is read when the Action runs, not when the button was
                        // clicked.
                        result = controller.imprimirCsv(inves, DateTime.Now, path);
                    };
                    dialog.Callback = () => {
                        if(result) {
                            MessageBox.Show("Reporte guardado con éxito", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                        } else {
                            MessageBox.Show("Error al generar reporte", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    };
                    dialog.ShowDialog();
                }
            }
        }

        private void btnXls_Click(object sender, RoutedEventArgs e)
        {
            // Same guard and flow as the CSV export; only the file filter and the controller
            // method differ.
            if(inves?.Count > 0) {
                var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                saveFileDialog.Filter = "Excel files (*.xlsx)|*.xlsx";

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    var dialog = new DialogProgress();
                    dialog.Owner = Window.GetWindow(this);
                    bool result = false;
                    string path = saveFileDialog.FileName;

                    dialog.Action = () => {
                        result = controller.imprimirXls(inves, DateTime.Now, path);
                    };
                    dialog.Callback = () => {
                        if (result) {
                            MessageBox.Show("Reporte guardado con éxito", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                        } else {
                            MessageBox.Show("Error al generar reporte", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    };
                    dialog.ShowDialog();
                }
            }
        }
    }
}

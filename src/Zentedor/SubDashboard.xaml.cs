/*
 * Menu window whose buttons each open a new report window through show. show makes that window a
 * modal tool window owned by this dashboard and sizes it to nearly fill the primary screen.
 * Because each click creates a fresh instance, no loaded data carries over from one opening to the
 * next.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Zentedor
{
    /// <summary>
    /// Interaction logic for SubDashboard.xaml
    /// </summary>
    public partial class SubDashboard : Window
    {
        public SubDashboard()
        {
            InitializeComponent();
        }

        private void btnSae_Click(object sender, RoutedEventArgs e)
        {
            // This button opens ComprasSAE; the inventory export window is opened by
            // btnVentasSae_Click.
            var ventasSAE = new ComprasSAE();
            show(ventasSAE);
        }

        private void rvu_Click(object sender, RoutedEventArgs e)
        {
            var rvu = new Rvu();
            show(rvu);
        }

        private void btnVentasSae_Click(object sender, RoutedEventArgs e)
        {
            var exportarInve = new ExportarInventarioSAE();
            show(exportarInve);
        }

        private void arsis_Click(object sender, RoutedEventArgs e)
        {
            var arsis = new Arsis();
            show(arsis);
        }

        private void existencias_Click(object sender, RoutedEventArgs e)
        {
            var existenciasYCostos = new ExistenciasYCostos();
            show(existenciasYCostos);
        }

        private void compras_Click(object sender, RoutedEventArgs e)
        {
            var comprasPorDepartamento = new ComprasPorDepartamento();
            show(comprasPorDepartamento);
        }

        private void show(Window dialog)
        {
            try {
                dialog.Owner = this;
                // Kept off the taskbar and centred on this dashboard, so the report window appears
                // as a child of it.
                dialog.ShowInTaskbar = false;
                dialog.WindowStyle = WindowStyle.ToolWindow;
                dialog.WindowState = WindowState.Normal;
                dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // Size comes from the primary screen minus 10 units of width and 100 of height; on
                // a 1920 by 1080 screen the window is 1910 by 980.
                dialog.Width = SystemParameters.PrimaryScreenWidth - 10;
                dialog.Height = SystemParameters.PrimaryScreenHeight - 100;
                // ShowDialog blocks until the report window is closed.
                dialog.ShowDialog();
            } catch (Exception ex) {
                MessageBox.Show(string.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}

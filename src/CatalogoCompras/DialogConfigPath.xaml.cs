/*
 * Lets the user view and change the folder paths and file names for purchases, orders and returns
 * kept by SettingsModuloCompra, through a ConfigModuloCompras bound as DataContext. On
 * construction it seeds empty settings with the application base directory and the model's default
 * file names, then copies all six values into the model. Folder buttons change only the model. The
 * six settings are written back only when Accept is pressed, which also closes the dialog with a
 * true result.
 */
using Sylania.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.CatalogoCompras
{
    /// <summary>
    /// Interaction logic for DialogConfigPath.xaml
    /// </summary>
    public partial class DialogConfigPath : Window
    {
        /// <summary>
        /// Bound model that starts with its default file names. Those defaults are what get seeded
        /// into the settings when the stored paths are empty.
        /// </summary>
        private ConfigModuloCompras config;

        public DialogConfigPath()
        {
            InitializeComponent();
            config = new ConfigModuloCompras();
            this.DataContext = config;
            initPaths();
        }

        private void initPaths()
        {
            // Seeding has to come before the reads below, otherwise the model would be filled with
            // the empty stored paths.
            if (SettingsModuloCompra.IsEmptyPaths())
            {
                var empty = AppDomain.CurrentDomain.BaseDirectory;
                SettingsModuloCompra.setPathCompras(empty);
                SettingsModuloCompra.setPathOrdenes(empty);
                SettingsModuloCompra.setPathDevoluciones(empty);

                SettingsModuloCompra.setNombreArchivoCompras(config.NombreArchivoCompras);
                SettingsModuloCompra.setNombreArchivoOrdenes(config.NombreArchivoOrdenes);
                SettingsModuloCompra.setNombreArchivoDevoluciones(config.NombreArchivoDevoluciones);
            }
            config.PathCompras = SettingsModuloCompra.getPathCompras();
            config.PathOrdenes = SettingsModuloCompra.getPathOrdenes();
            config.PathDevoluciones = SettingsModuloCompra.getPathDevoluciones();
            config.NombreArchivoCompras = SettingsModuloCompra.getNombreArchivoCompras();
            config.NombreArchivoOrdenes = SettingsModuloCompra.getNombreArchivoOrdenes();
            config.NombreArchivoDevoluciones = SettingsModuloCompra.getNombreArchivoDevoluciones();
        }

        private void BtnSelectedFolder_Click(object sender, RoutedEventArgs e)
        {
            Button button = (sender as Button);
            // Tag picks the path to set: 1 purchases, 2 orders, 3 returns. A tag that does not
            // parse leaves 0, which matches no case in setPath, so the chosen folder is ignored.
            int tag = 0;
            int.TryParse(button.Tag.ToString(), out tag);
            // The Windows Forms folder browser is wrapped in using so that it is disposed after
            // the dialog closes.
            using (var folderBrowser = new System.Windows.Forms.FolderBrowserDialog())
            {
                var resulst = folderBrowser.ShowDialog();
                if (resulst == System.Windows.Forms.DialogResult.OK)
                {
                    setPath(folderBrowser.SelectedPath, tag);
                }
            }
        }

        private void setPath(string selectedPath, int tag)
        {
            switch (tag)
            {
                case 1:
                    config.PathCompras = selectedPath;
                    break;

                case 2:
                    config.PathOrdenes = selectedPath;
                    break;

                case 3:
                    config.PathDevoluciones = selectedPath;
                    break;
            }
            // Saves Settings.Default as it stands. The chosen folder itself goes only into the
            // model here, not into SettingsModuloCompra.
            Settings.Default.Save();
        }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            SettingsModuloCompra.setPathCompras(config.PathCompras);
            SettingsModuloCompra.setPathOrdenes(config.PathOrdenes);
            SettingsModuloCompra.setPathDevoluciones(config.PathDevoluciones);
            SettingsModuloCompra.setNombreArchivoCompras(config.NombreArchivoCompras);
            SettingsModuloCompra.setNombreArchivoOrdenes(config.NombreArchivoOrdenes);
            SettingsModuloCompra.setNombreArchivoDevoluciones(config.NombreArchivoDevoluciones);
            // Setting DialogResult closes the modal window with true. Closing it any other way
            // skips the six writes above.
            DialogResult = true;
        }
    }
}

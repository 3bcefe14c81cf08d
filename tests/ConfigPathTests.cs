using Sylania.CatalogoCompras;
using System;
using Xunit;

namespace Tests
{
    /// <summary>The output folders and file prefixes, through SettingsModuloCompra as DialogConfigPath uses it.</summary>
    public class ConfigPathTests
    {
        [Fact]
        public void FoldersAndPrefixesAreStoredInTheSettingsThatHoldThem()
        {
            Sylania.Settings.Default.Reset();
            // First use: no folders stored, so the dialog stores the program's folder and the default prefixes.
            Assert.True(SettingsModuloCompra.IsEmptyPaths());
            Assert.Equal("Compra", SettingsModuloCompra.getNombreArchivoCompras());
            Assert.Equal("Orden", SettingsModuloCompra.getNombreArchivoOrdenes());
            Assert.Equal("Devolucion", SettingsModuloCompra.getNombreArchivoDevoluciones());

            // Aceptar.
            string carpeta = AppDomain.CurrentDomain.BaseDirectory;
            SettingsModuloCompra.setPathCompras(carpeta);
            SettingsModuloCompra.setPathOrdenes("/tmp/ordenes");
            SettingsModuloCompra.setNombreArchivoOrdenes("OC-");

            Assert.False(SettingsModuloCompra.IsEmptyPaths());
            Assert.Equal(carpeta, SettingsModuloCompra.getPathCompras());
            Assert.Equal("/tmp/ordenes", SettingsModuloCompra.getPathOrdenes());
            Assert.Equal("OC-", SettingsModuloCompra.getNombreArchivoOrdenes());
            Assert.Equal("", SettingsModuloCompra.getPathDevoluciones());
            Assert.Equal("/tmp/ordenes", new Sylania.Settings().PathOrdenes);   // stored in the user's settings file
        }
    }
}

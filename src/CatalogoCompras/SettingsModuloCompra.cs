/*
 * Static wrapper over the application's Settings.Default that reads and writes three folder paths
 * and three file base names, for purchases, orders and returns. Every setter saves at once through
 * update(), so each change persists on its own. The name getters fall back to a fixed default when
 * the stored value is blank or whitespace, while the path getters return the stored value
 * unchanged.
 */
using System;

namespace Sylania.CatalogoCompras
{
    public class SettingsModuloCompra
    {
        public static string getPathCompras()
        {
            string result =  Settings.Default.PathCompras;
            return result;
        }
        public static void setPathCompras(string value)
        {
            Settings.Default.PathCompras = value;
            update();
        }

        public static string getPathOrdenes()
        {
          string result =  Settings.Default.PathOrdenes;
          return result;
        }

        public static void setPathOrdenes(string value)
        {
            Settings.Default.PathOrdenes = value;
            update();
        }

        public static string getPathDevoluciones()
        {
            string result = Settings.Default.PathDevoluciones;
            return result;
        }

        public static void setPathDevoluciones(string value)
        {
            Settings.Default.PathDevoluciones = value;
            update();
        }

        public static string getNombreArchivoCompras()
        {
            string result =  Settings.Default.NombreArchivoCompras;
            // Trim makes a whitespace-only name count as empty, so a stored "   " yields "Compra";
            // the same rule holds for the order and return names below.
            if (string.IsNullOrEmpty(result.Trim()))
                result = "Compra";
            return result;
        }

        public static void setNombreArchivoCompras(string value)
        {
            Settings.Default.NombreArchivoCompras = value;
            update();
        }

        public static string getNombreArchivoOrdenes()
        {
            string result = Settings.Default.NombreArchivoOrdenes;
            if (string.IsNullOrEmpty(result.Trim()))
                result = "Orden";
            return result;
        }

        public static void setNombreArchivoOrdenes(string value)
        {
            Settings.Default.NombreArchivoOrdenes = value;
            update();
        }

        public static string getNombreArchivoDevoluciones()
        {
            string result = Settings.Default.NombreArchivoDevoluciones;
            if (string.IsNullOrEmpty(result.Trim()))
                result = "Devolucion";
            return result;
        }

        public static void setNombreArchivoDevoluciones(string value)
        {
            Settings.Default.NombreArchivoDevoluciones = value;
            update();
        }


        /// <summary>
        /// Save writes all current values of Settings.Default, including any changed elsewhere
        /// before this call.
        /// </summary>
        private static void update()
        {
            Settings.Default.Save();
        }

        public static bool IsEmptyPaths()
        {
            // True only when all three paths are null or empty; a single configured path, for
            // example PathOrdenes alone, makes the result false.
            bool result = false;
            if (string.IsNullOrEmpty(getPathCompras()) &&
               string.IsNullOrEmpty(getPathOrdenes()) &&
               string.IsNullOrEmpty(getPathDevoluciones()))
            {
                result = true;
            }

            return result;
        }
    }
}

/*
 * A lazily created shared instance hands the rows to Reporte.xlsx with a title carrying the
 * count's date and time. Any exception while writing becomes a false result.
 */
using Model.Entities;
using System;
using System.Collections.Generic;

namespace Controller.FaseII
{
    /// <summary>Writes the rotating physical count, with its differences, to a worksheet.</summary>
    public class InventarioRotativoController
    {
        private static InventarioRotativoController instance;

        public static InventarioRotativoController getInstance()
        {
            return instance ?? (instance = new InventarioRotativoController());
        }

        public bool generarReporteXls(List<InventarioRotativo> registros, DateTime fecha, string path)
        {
            try
            {
                // The format puts the day before the month and uses 24-hour time. No culture is
                // given, so the separators follow the current culture.
                Reporte.xlsx(registros, "Inventario rotativo " + fecha.ToString("dd/MM/yyyy HH:mm"), path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

/*
 * Loads SAE inventory rows and writes a list it is given to CSV or XLSX with one fixed
 * eight-column layout. Each file is titled with the moment the caller passes, not the current
 * clock.
 */
using Model.Concrete;
using Model.Entities;
using System;
using System.Collections.Generic;

namespace Controller
{
    /// <summary>
    /// The SAE inventory and its export to CSV and XLSX, titled with the moment of the export.
    /// </summary>
    public class ExportarInventarioController
    {
        /// <summary>
        /// Header and selector pairs in column order, shared by both export formats.
        /// </summary>
        private static readonly Reporte<Inve> reporte = new Reporte<Inve>(
            ("Clave", i => i.CVE_ART), ("Descripción", i => i.DESCR), ("Línea", i => i.LIN_PROD), ("Unidad", i => i.UNI_MED),
            ("Proveedor", i => i.CVE_PROV), ("Existencia", i => i.EXIST), ("Último costo", i => i.ULT_COSTO), ("Costo promedio", i => i.COSTO_PROM));

        private readonly SqlInveRepository inveRepository;

        public ExportarInventarioController(SqlInveRepository inveRepository)
        {
            this.inveRepository = inveRepository;
        }

        public IEnumerable<Inve> getInves()
        {
            return inveRepository.getInves();
        }

        public bool imprimirCsv(List<Inve> inves, DateTime fecha, string path)
        {
            return reporte.csv(titulo(fecha), inves, path);
        }

        public bool imprimirXls(List<Inve> inves, DateTime fecha, string path)
        {
            return reporte.xlsx(titulo(fecha), inves, path);
        }

        private static string titulo(DateTime fecha)
        {
            // Day, month and year, then 24-hour hours and minutes. The "/" in the format string
            // becomes the current culture's date separator.
            return "Inventario SAE al " + fecha.ToString("dd/MM/yyyy HH:mm");
        }
    }
}

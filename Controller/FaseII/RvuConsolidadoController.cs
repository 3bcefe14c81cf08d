/*
 * Produces the consolidated RVU, one row per code across the branches, for a span of days. It
 * passes whole-day bounds to the repository and exports the same rows to CSV or XLSX. Both exports
 * share one column map and one title built from the two days.
 */
using Model.Concrete;
using Model.Entities;
using System;
using System.Collections.Generic;

namespace Controller.FaseII
{
    /// <summary>
    /// The RVU of all the branches together between two days, by code, and its export to CSV and XLSX.
    /// </summary>
    public class RvuConsolidadoController
    {
        private static RvuConsolidadoController instance;
        /// <summary>
        /// Each pair maps a column heading to the property it shows. The CSV and XLSX files get the
        /// same eight columns in this order.
        /// </summary>
        private static readonly Reporte<RegistroRVUConsolidado> reporte = new Reporte<RegistroRVUConsolidado>(
            ("Clave", r => r.CVE_ART), ("Descripción", r => r.DESCR), ("Línea", r => r.LIN_PROD), ("Sucursales", r => r.SUCURSALES),
            ("Unidades", r => r.CANT), ("Venta", r => r.VENTA), ("Costo", r => r.COSTO), ("Utilidad", r => r.UTILIDAD));

        private readonly SqlRvuConsolidadoRepository rvuConsolidadoRepository = new SqlRvuConsolidadoRepository();

        /// <summary>
        /// The private constructor means getInstance is the only way to get an instance.
        /// </summary>
        private RvuConsolidadoController() { }

        public static RvuConsolidadoController getInstance()
        {
            return instance ?? (instance = new RvuConsolidadoController());
        }

        /// <summary>The days from <paramref name="from"/> to <paramref name="to"/>, both whole.</summary>
        public IEnumerable<RegistroRVUConsolidado> getByCodigo(DateTime from, DateTime to, FiltroRvu filtro)
        {
            // The start drops to midnight of its day, and the end becomes midnight after its own
            // day. With from at 15:30 and to at 08:00 two days later, the repository gets the
            // first day's 00:00 and the 00:00 that follows the last day.
            return rvuConsolidadoRepository.getByCodigo(from.Date, to.Date.AddDays(1), filtro);
        }

        public bool build(List<RegistroRVUConsolidado> codigos, DateTime from, DateTime to, string path)
        {
            return reporte.csv(titulo(from, to), codigos, path);
        }

        public bool buildXls(List<RegistroRVUConsolidado> codigos, DateTime from, DateTime to, string path)
        {
            return reporte.xlsx(titulo(from, to), codigos, path);
        }

        private static string titulo(DateTime from, DateTime to)
        {
            // Only the day, month and year of each bound show in the title.
            return string.Format("RVU consolidado del {0:dd/MM/yyyy} al {1:dd/MM/yyyy}", from, to);
        }
    }
}

using Model.ConcreteSae7;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Controller.FaseII
{
    /// <summary>
    /// The multi-warehouse report: the SAE products with their stock per warehouse, narrowed by the filter tree
    /// (lines, suppliers, categories) and written to a worksheet.
    /// </summary>
    public class ReporteMultialmacenController
    {
        private static ReporteMultialmacenController instance;
        private readonly SqlReporteMultialmacenRepository repository = new SqlReporteMultialmacenRepository();

        public static ReporteMultialmacenController getInstance()
        {
            return instance ?? (instance = new ReporteMultialmacenController());
        }

        public IEnumerable<RegistroReporteMultialmacen> getAll()
        {
            return repository.getAll();
        }

        /// <summary>
        /// Keeps the rows whose line, supplier and category are among the values chosen under the roots "Lineas",
        /// "Proveedores" and "Categorias". A missing root, or one with no value, does not narrow.
        /// </summary>
        public List<RegistroReporteMultialmacen> applyFilters(List<RegistroReporteMultialmacen> registros, FiltroInve filtro, List<RootItemSelectable> root)
        {
            Func<RegistroReporteMultialmacen, string> campo(string raiz)
            {
                switch (raiz)
                {
                    case "Lineas": return r => r.LIN_PROD;
                    case "Proveedores": return r => r.CVE_PROV;
                    default: return r => r.CVE_PROVCAT;
                }
            }
            IEnumerable<RegistroReporteMultialmacen> result = registros;
            foreach (RootItemSelectable nodo in (root ?? new List<RootItemSelectable>()).Where(n => n != null))
            {
                var valores = new HashSet<string>(nodo.Items.Select(i => i.Description?.Trim()).Where(d => !string.IsNullOrEmpty(d)));
                var valor = campo(nodo.Description);
                if (valores.Count > 0)
                    result = result.Where(r => valores.Contains(valor(r)?.Trim() ?? ""));
            }
            return result.ToList();
        }

        public bool buildXls(List<RegistroReporteMultialmacen> registros, DateTime fecha, string path)
        {
            try
            {
                Reporte.xlsx(registros, "Reporte multialmacén " + fecha.ToString("dd/MM/yyyy HH:mm"), path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The branch number, which is the number of this installation's warehouse.</summary>
        public string getNumeroSucursal()
        {
            return getNumeroAlmacen().ToString();
        }

        public int getNumeroAlmacen()
        {
            return ConfiguracionLocal.numeroAlmacen();
        }
    }
}

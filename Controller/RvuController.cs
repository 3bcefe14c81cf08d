/*
 * Gets RVU rows from the repositories, either per product code or per department, and writes them
 * as CSV, XLSX or PDF reports. The two static Reporte instances fix the column layout for each
 * kind of row. Every query widens the chosen days into a half-open range that covers the last day
 * in full. Every report title is built by titulo from the days as given. The configuration
 * repository is used only to give the PDF writer its logo.
 */
using Model.Concrete;
using Model.Entities;
using System;
using System.Collections.Generic;

namespace Controller
{
    /// <summary>
    /// The RVU (units sold, sales, cost and profit) of the SAE stock movements between two days, by code or by
    /// department, and its export to CSV, XLSX and PDF.
    /// </summary>
    public class RvuController
    {
        /// <summary>
        /// Per-code layout: eight columns read straight from each Minve row.
        /// </summary>
        private static readonly Reporte<Minve> reporteCodigos = new Reporte<Minve>(
            ("Clave", m => m.CVE_ART), ("Descripción", m => m.DESCR), ("Línea", m => m.LIN_PROD), ("Unidades", m => m.CANT),
            ("Venta", m => m.VENTA), ("Costo", m => m.COSTO), ("Utilidad", m => m.UTILIDAD), ("Existencia", m => m.EXIST));
        /// <summary>
        /// Per-department layout: the department name, then the totals held in the row's Minve.
        /// </summary>
        private static readonly Reporte<RvuDepartamento> reporteDepartamentos = new Reporte<RvuDepartamento>(
            ("Departamento", d => d.Departamento), ("Unidades", d => d.Minve.CANT), ("Venta", d => d.Minve.VENTA),
            ("Costo", d => d.Minve.COSTO), ("Utilidad", d => d.Minve.UTILIDAD), ("Existencia", d => d.Minve.EXIST));

        /// <summary>
        /// The repositories are kept from construction and shared by every call on this controller.
        /// </summary>
        private readonly SqlRvuDepartamentoRepository rvuDepartamentoRepository;
        private readonly SqlMinveRepository minveRepository;
        private readonly SqlConfiguracionRepository configuracionRepository;

        public RvuController(SqlRvuDepartamentoRepository rvuDepartamentoRepository, SqlMinveRepository minveRepository, SqlConfiguracionRepository configuracionRepository)
        {
            this.rvuDepartamentoRepository = rvuDepartamentoRepository;
            this.minveRepository = minveRepository;
            this.configuracionRepository = configuracionRepository;
        }

        /// <summary>The days from <paramref name="from"/> to <paramref name="to"/>, both whole.</summary>
        public IEnumerable<Minve> getByCodigo(DateTime from, DateTime to, FiltroRvu filtro)
        {
            // Dropping the time and adding one day makes an exclusive end bound. For example, from
            // at 15:00 on one day and to at 09:00 two days later becomes midnight of the first day
            // up to midnight after the last day, so sales late on the last day are included.
            return minveRepository.getByCodigo(from.Date, to.Date.AddDays(1), filtro);
        }

        public IEnumerable<RvuDepartamento> getDepartamentos(DateTime from, DateTime to)
        {
            // Uses the same whole-day widening as getByCodigo.
            return rvuDepartamentoRepository.getDepartamentos(from.Date, to.Date.AddDays(1));
        }

        /// <summary>
        /// The build overloads write CSV, buildXls writes XLSX and buildPdf writes PDF. Each
        /// returns false when the file could not be written.
        /// </summary>
        public bool build(List<Minve> codigos, DateTime from, DateTime to, string path)
        {
            return reporteCodigos.csv(titulo("código", from, to), codigos, path);
        }

        public bool build(List<RvuDepartamento> departamentos, DateTime from, DateTime to, string path)
        {
            return reporteDepartamentos.csv(titulo("departamento", from, to), departamentos, path);
        }

        public bool buildXls(List<Minve> codigos, DateTime from, DateTime to, string path)
        {
            return reporteCodigos.xlsx(titulo("código", from, to), codigos, path);
        }

        public bool buildXls(List<RvuDepartamento> departamentos, DateTime from, DateTime to, string path)
        {
            return reporteDepartamentos.xlsx(titulo("departamento", from, to), departamentos, path);
        }

        public bool buildPdf(List<Minve> codigos, DateTime from, DateTime to, string path)
        {
            // Only the PDF writers need the configuration repository, to find the company logo.
            return reporteCodigos.pdf(titulo("código", from, to), codigos, path, configuracionRepository);
        }

        public bool buildPdf(List<RvuDepartamento> departamentos, DateTime from, DateTime to, string path)
        {
            return reporteDepartamentos.pdf(titulo("departamento", from, to), departamentos, path, configuracionRepository);
        }

        private static string titulo(string por, DateTime from, DateTime to)
        {
            // The title shows from and to as passed, not the widened end, for example "RVU por
            // código del dd/MM/yyyy al dd/MM/yyyy".
            return string.Format("RVU por {0} del {1:dd/MM/yyyy} al {2:dd/MM/yyyy}", por, from, to);
        }
    }
}

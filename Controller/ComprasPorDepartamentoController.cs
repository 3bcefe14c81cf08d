/*
 * Sums purchases by department for a date range through the repository and writes them either as a
 * PDF titled with the date span or as an XLSX, both with the four columns of reporte.
 */
using Model.Concrete;
using Model.Entities;
using System;
using System.Collections.Generic;

namespace Controller
{
    /// <summary>
    /// The SAE purchases between two days summed by department, and their export to PDF and XLSX.
    /// </summary>
    public class ComprasPorDepartamentoController
    {
        private static readonly Reporte<ComprasPorDepartamento> reporte = new Reporte<ComprasPorDepartamento>(
            ("Departamento", c => c.Departamento), ("Compras", c => c.Compras), ("Cantidad", c => c.Cantidad), ("Importe", c => c.Importe));

        private readonly SqlConfiguracionRepository configuracionRepository;
        private readonly SqlComprasPorDepartamentoRepository comprasPorDepartamentoRepository;

        public ComprasPorDepartamentoController(SqlConfiguracionRepository configuracionRepository, SqlComprasPorDepartamentoRepository comprasPorDepartamentoRepository)
        {
            this.configuracionRepository = configuracionRepository;
            this.comprasPorDepartamentoRepository = comprasPorDepartamentoRepository;
        }

        /// <summary>The days from <paramref name="from"/> to <paramref name="to"/>, both whole.</summary>
        public IEnumerable<ComprasPorDepartamento> getByDeptos(DateTime from, DateTime to)
        {
            // Dates are cut to midnight and the end moved one day on, so times carried with the
            // dates do not shorten the span.
            return comprasPorDepartamentoRepository.getByDeptos(from.Date, to.Date.AddDays(1));
        }

        public bool buildPdf(List<ComprasPorDepartamento> compras, string path, DateTime from, DateTime to)
        {
            // The title shows only the dates of from and to as given, while the query covered
            // their whole days.
            return reporte.pdf(string.Format("Compras por departamento del {0:dd/MM/yyyy} al {1:dd/MM/yyyy}", from, to), compras, path, configuracionRepository);
        }

        public bool buildXls(List<ComprasPorDepartamento> compras, string path)
        {
            return reporte.xlsx("Compras por departamento", compras, path);
        }
    }
}

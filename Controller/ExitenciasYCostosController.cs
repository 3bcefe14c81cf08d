/*
 * Reads SAE stock and cost rows, either per code within one department or summed per department.
 * It writes a list it is given to CSV, XLSX or PDF through two static column layouts, shared by
 * every instance. The code layout has seven columns and the department layout has three. Only the
 * PDF writer also receives the configuration repository.
 */
using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;

namespace Controller
{
    /// <summary>
    /// Stock and costs of the SAE inventory, by code for one department or by department, and their export to CSV,
    /// XLSX and PDF.
    /// </summary>
    public class ExitenciasYCostosController
    {
        /// <summary>
        /// Header and value-selector pairs, in column order, for rows that each hold one product
        /// code.
        /// </summary>
        private static readonly Reporte<ExistenciasYCostos> reporteCodigos = new Reporte<ExistenciasYCostos>(
            ("Departamento", e => e.LIN_PROD), ("Clave", e => e.CVE_ART), ("Descripción", e => e.DESCR), ("Existencia", e => e.EXIST),
            ("Último costo", e => e.ULT_COSTO), ("Costo promedio", e => e.COSTO_PROM), ("Costo total", e => e.COSTO_TOTAL));
        /// <summary>
        /// Layout for department totals, without the key, description and unit costs.
        /// </summary>
        private static readonly Reporte<ExistenciasYCostos> reporteDepartamentos = new Reporte<ExistenciasYCostos>(
            ("Departamento", e => e.LIN_PROD), ("Existencia", e => e.EXIST), ("Costo total", e => e.COSTO_TOTAL));

        private readonly SqlExistenciasYCostosRepository existenciasYCostosRepository;
        private readonly SqlDepartamentoRepository departamentoRepository;
        private readonly SqlConfiguracionRepository configuracionRepository;

        public ExitenciasYCostosController(SqlExistenciasYCostosRepository existenciasYCostosRepository, SqlDepartamentoRepository departamentoRepository,
                                           SqlConfiguracionRepository configuracionRepository)
        {
            this.existenciasYCostosRepository = existenciasYCostosRepository;
            this.departamentoRepository = departamentoRepository;
            this.configuracionRepository = configuracionRepository;
        }

        public IEnumerable<Departamento> getClavesDepto()
        {
            return departamentoRepository.getDepartamentos();
        }

        public IEnumerable<ExistenciasYCostos> getByDepto(Departamento departamento)
        {
            // Only the department's number reaches the query, so a null departamento throws before
            // any read.
            return existenciasYCostosRepository.getByDepto(departamento.NumeroDepartamento);
        }

        public IEnumerable<ExistenciasYCostos> getDeptos()
        {
            return existenciasYCostosRepository.getDeptos();
        }

        public bool build(List<ExistenciasYCostos> existencias, string path)
        {
            // CSV export always uses the code layout, even when the list holds department rows.
            return reporteCodigos.csv(TITULO, existencias, path);
        }

        /// <summary><paramref name="layout"/> "departamentos" writes the columns of a department; any other, those of a code.</summary>
        public bool buildXls(List<ExistenciasYCostos> existencias, string path, string layout)
        {
            // The comparison is exact and case-sensitive, so "Departamentos" falls back to the
            // code layout.
            return (layout == "departamentos" ? reporteDepartamentos : reporteCodigos).xlsx(TITULO, existencias, path);
        }

        public bool buildPdfCodigos(List<ExistenciasYCostos> existencias, string path)
        {
            // The PDF writer gets the configuration repository along with the rows. What it reads
            // from it is decided by Reporte.
            return reporteCodigos.pdf(TITULO, existencias, path, configuracionRepository);
        }

        public bool buildPdfDeptos(List<ExistenciasYCostos> existencias, string path)
        {
            return reporteDepartamentos.pdf(TITULO, existencias, path, configuracionRepository);
        }

        /// <summary>
        /// Every export uses the same title, whatever its layout.
        /// </summary>
        private const string TITULO = "Existencias y costos";
    }
}

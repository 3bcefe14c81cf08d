/*
 * Loads the purchases of a date range, fills in each one's lines with a separate query per
 * purchase, and flattens purchases and lines into one report row per line for the CSV and XLSX
 * exports.
 */
using Model.Concrete;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Controller
{
    /// <summary>
    /// The SAE purchases between two days, with their lines, and their export to CSV and XLSX (one row per line).
    /// </summary>
    public class CompraController
    {
        private static readonly Reporte<(Compra Compra, CompraPartida Partida)> reporte = new Reporte<(Compra Compra, CompraPartida Partida)>(
            ("Documento", r => r.Compra.CVE_DOC), ("Proveedor", r => r.Compra.CVE_CLPV), ("Fecha", r => r.Compra.FECHA_DOC),
            ("Partida", r => r.Partida.NUM_PAR), ("Artículo", r => r.Partida.CVE_ART), ("Cantidad", r => r.Partida.CANT),
            ("Costo", r => r.Partida.COST), ("Importe partida", r => r.Partida.TOT_PARTIDA), ("Total compra", r => r.Compra.IMPORTE));

        private readonly SqlCompraRepository compraRepository;
        private readonly SqlCompraPartidaRepository compraPartidaRepository;

        public CompraController(SqlCompraRepository compraRepository, SqlCompraPartidaRepository compraPartidaRepository)
        {
            this.compraRepository = compraRepository;
            this.compraPartidaRepository = compraPartidaRepository;
        }

        /// <summary>The purchases of the days from <paramref name="from"/> to <paramref name="to"/>, both whole.</summary>
        public IEnumerable<Compra> getCompras(DateTime from, DateTime to)
        {
            // Midnight of from up to midnight after to; example: from 1 March 15:30 and to 3 March
            // 09:00 ask for 1 March 00:00 up to 4 March 00:00.
            List<Compra> compras = compraRepository.getCompras(from.Date, to.Date.AddDays(1)).ToList();
            foreach (Compra compra in compras)
                compra.Partidas = compraPartidaRepository.getPartidas(compra.CVE_DOC).ToList();
            return compras;
        }

        public bool imprimirCsv(List<Compra> compras, string path)
        {
            return reporte.csv("Compras SAE", partidas(compras), path);
        }

        public bool imprimirExcel(List<Compra> compras, string path)
        {
            return reporte.xlsx("Compras SAE", partidas(compras), path);
        }

        private static IEnumerable<(Compra, CompraPartida)> partidas(List<Compra> compras)
        {
            // A purchase with no lines yields no row, and a purchase's total repeats on the row of
            // each of its lines.
            return compras.SelectMany(c => c.Partidas.Select(p => (c, p)));
        }
    }
}

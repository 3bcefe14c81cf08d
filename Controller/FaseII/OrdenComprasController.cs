using Model.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Controller.FaseII
{
    /// <summary>The SAE purchase orders (COMPO): they move no stock; their lines stay pending until purchases receive them.</summary>
    public class OrdenComprasController : DocumentoCompraSaeController<AltaOrdenCompraSae, COMPO, PAR_COMPO>
    {
        private static readonly OrdenComprasController instance = new OrdenComprasController();

        private OrdenComprasController() : base("o", "Orden de compra", 0) { }

        public static OrdenComprasController getInstance() => instance;

        /// <summary>
        /// Splits the order into one with the lines that carry IVA and one with the others, and saves both in one
        /// transaction, each under its own folio. The side with no lines comes back null.
        /// </summary>
        public ResultSaveOrdenCompra splitAndSave(AltaOrdenCompraSae orden, Usuario usuario)
        {
            var partidas = orden.Partidas.Cast<PartidaCompraSae>().ToList();
            var resultado = new ResultSaveOrdenCompra
            {
                OrdenConIva = copia(orden, partidas.Where(p => p.Iva > 0)),
                OrdenSinIva = copia(orden, partidas.Where(p => p.Iva <= 0))
            };
            resultado.Fail = !enTransaccion(tx =>
            {
                foreach (var parte in new[] { resultado.OrdenConIva, resultado.OrdenSinIva }.Where(o => o != null))
                    guardar(tx, parte);
            });
            return resultado;
        }

        private static AltaOrdenCompraSae copia(AltaOrdenCompraSae orden, IEnumerable<PartidaCompraSae> partidas)
        {
            if (!partidas.Any())
                return null;
            var copia = new AltaOrdenCompraSae
            {
                Proveedor = orden.Proveedor, ClaveProveedor = orden.ClaveProveedor, NumeroAlmacen = orden.NumeroAlmacen, Esquema = orden.Esquema,
                ReferenciaProveedor = orden.ReferenciaProveedor, Entrega = orden.Entrega, DescuentoSugerido = orden.DescuentoSugerido,
                TipoOrden = orden.TipoOrden, TipoPedido = orden.TipoPedido, Observacion = new Observacion { Content = orden.Observacion.Content }
            };
            foreach (var partida in partidas)
                copia.Partidas.Add(partida);
            return copia;
        }

        /// <summary>The PDF of the order with all its lines, or only those still to be received.</summary>
        public bool printPdf(AltaOrdenCompraSae orden, string path, bool todasLasPartidas)
        {
            return print(orden, path, orden.Partidas.Cast<PartidaCompraSae>().Where(p => todasLasPartidas || p.PXR > 0));
        }
    }
}

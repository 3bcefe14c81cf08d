/*
 * Saves and reads purchase orders in two places: the ERP's own orders (ordencompra, with their
 * lines, free fields and note) and a supplier's SAE purchase orders (COMPO and PAR_COMPO). getBy
 * assembles a saved ERP order from its header, from its lines (read through
 * SqlProductoOrdenCompraRepository, which is built with shared) and from its note.
 * getDocumentosPorProveedor and getProductosBy read SAE documents, with the document key cast to
 * an int folio.
 */
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    public class SqlOrdenCompraRepository : SqlRepository
    {
        public SqlOrdenCompraRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        /// <summary>
        /// Only the note's folio is stored, so the order's Observacion must already carry it; a
        /// null Observacion throws before anything is written.
        /// </summary>
        public void save(OrdenCompra orden, string usuario)
        {
            execute("INSERT INTO ordencompra (folio, claveproveedor, numeroalmacen, descuento, folioobservacion, usuario) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                orden.Folio, orden.ClaveProveedor, orden.NumeroAlmacen, orden.Descuento, orden.Observacion.Folio, usuario);
        }

        /// <summary>The header of a saved order with its free fields and note (no products), or null.</summary>
        public OrdenCompra getBy(int folio)
        {
            // The LEFT JOIN keeps orders that have no campolibre row; for those, the supplier
            // reference and delivery get no values from it.
            OrdenCompra orden = first<OrdenCompra>(
                "SELECT o.folio, o.claveproveedor, o.fecha, o.numeroalmacen, o.descuento, c.refproveedor, c.entrega FROM ordencompra o LEFT JOIN campolibre c ON c.folio = o.folio WHERE o.folio = @p0", folio);
            // The lines and the note are loaded only when the header was found; an unknown folio
            // returns null without running the further queries.
            if (orden != null)
                orden.Productos = new SqlProductoOrdenCompraRepository(shared).getBy(folio);
            // An order whose note row is missing gets an empty note instead of null, so callers
            // can read orden.Observacion without checking it.
            if (orden != null)
                orden.Observacion = first<Observacion>("SELECT b.folio, b.content FROM ordencompra o JOIN observacion b ON b.folio = o.folioobservacion WHERE o.folio = @p0", folio) ?? new Observacion();
            return orden;
        }
    
        /// <summary>The SAE purchase orders (COMPO) of a supplier that are not cancelled and still have something to receive, with their notes.</summary>
        public List<OrdenCompra> getDocumentosPorProveedor(string clave)
        {
            // PXR > 0 in the EXISTS keeps only orders with at least one line still to receive.
            // ORDER BY 1 sorts on the int cast of CVE_DOC, so the order is numeric: 9 comes before
            // 10.
            List<OrdenCompra> ordenes = query<OrdenCompra>("SELECT CAST(CVE_DOC AS int) AS Folio, CVE_CLPV AS ClaveProveedor, NUM_ALMA AS NumeroAlmacen, SU_REFER AS RefProveedor, " +
                "ENTREGA AS Entrega FROM COMPO o WHERE CVE_CLPV = @p0 AND ESTATUS <> 'CANCELADA' AND EXISTS (SELECT 1 FROM PAR_COMPO p WHERE p.CVE_DOC = o.CVE_DOC AND p.PXR > 0) " +
                "ORDER BY 1", clave);
            // One more query per order fetches its note, matching the order again by the int
            // folio; an order without a note gets an empty one.
            foreach (OrdenCompra orden in ordenes)
                orden.Observacion = first<Observacion>("SELECT b.CVE_OBS AS Folio, b.STR_OBS AS Content FROM COMPO o JOIN OBS_DOCC b ON b.CVE_OBS = o.CVE_OBS " +
                                                       "WHERE CAST(o.CVE_DOC AS int) = @p0", orden.Folio) ?? new Observacion();
            return ordenes;
        }

        /// <summary>The lines of a SAE purchase order, with what is still to be received of each (PXR).</summary>
        public List<ProductoOrdenCompra> getProductosBy(string folio)
        {
            // Here the key is compared as text, not cast, so folio must be written exactly as
            // CVE_DOC holds it. The LEFT JOIN keeps lines whose product is missing from INVE;
            // those lines have no description.
            return query<ProductoOrdenCompra>("SELECT CAST(p.CVE_DOC AS int) AS Folio, p.NUM_PAR AS NumeroPartida, p.CVE_ART AS Clave, i.DESCR AS Descripcion, " +
                "p.UNI_VENTA AS Unidad, p.CANT AS Cantidad, p.PXR, p.COST AS Precio, p.DESCU AS Descuento1, p.IMPU4 AS IVA, p.IMPU1 AS IEPS, p.ESQUEMA AS EsquemaImpuesto, " +
                "p.NUM_ALM AS NumeroAlmacen FROM PAR_COMPO p LEFT JOIN INVE i ON i.CVE_ART = p.CVE_ART WHERE p.CVE_DOC = @p0 ORDER BY p.NUM_PAR", folio);
        }
    }
}

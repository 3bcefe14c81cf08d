using Model.Entities;
using Model.Shared;
using System.Collections.Generic;
using System.Linq;

namespace Model.Concrete
{
    /// <summary>
    /// A kind of SAE purchase document: its headers (table named as TEncabezado: COMPC, COMPO or COMPD), its lines
    /// (PAR_COMPC...), its folio in FOLIOSC (tipo c, o or d) and the notes in OBS_DOCC.
    /// </summary>
    public class SqlDocumentoCompraSaeRepository<TEncabezado, TPartida> : SqlRepository
        where TEncabezado : COMPX, new() where TPartida : PAR_COMPX, new()
    {
        private readonly string tipo;
        private readonly string tabla = typeof(TEncabezado).Name;
        private readonly string estatus = typeof(TEncabezado) == typeof(COMPC) ? "STATUS" : "ESTATUS";
        private readonly string cancelada = typeof(TEncabezado) == typeof(COMPC) ? "C" : "CANCELADA";

        public SqlDocumentoCompraSaeRepository(ISqlConnectionDB connection, string tipo) : base(connection, c => c.SAE)
        {
            this.tipo = tipo;
        }

        public string getFolioSiguiente()
        {
            return (1 + (int)scalar("SELECT ULT_DOC FROM FOLIOSC WHERE TIP_DOC = @p0", tipo)).ToString();
        }

        /// <summary>Advances the folio and returns it.</summary>
        public string tomarFolio()
        {
            return scalar("UPDATE FOLIOSC SET ULT_DOC = ULT_DOC + 1 WHERE TIP_DOC = @p0 RETURNING ULT_DOC", tipo).ToString();
        }

        public List<TEncabezado> getAll()
        {
            return query<TEncabezado>("SELECT * FROM " + tabla + " ORDER BY FECHA_DOC DESC");
        }

        public List<TEncabezado> getByProveedor(string clave)
        {
            return query<TEncabezado>("SELECT * FROM " + tabla + " WHERE CVE_CLPV = @p0 AND " + estatus + " <> @p1 ORDER BY CVE_DOC", clave, cancelada);
        }

        public TEncabezado getBy(string folio)
        {
            return first<TEncabezado>("SELECT * FROM " + tabla + " WHERE CVE_DOC = @p0", folio);
        }

        public List<TPartida> getPartidas(string folio)
        {
            return query<TPartida>("SELECT p.*, i.DESCR FROM PAR_" + tabla + " p LEFT JOIN INVE i ON i.CVE_ART = p.CVE_ART WHERE p.CVE_DOC = @p0 ORDER BY p.NUM_PAR", folio);
        }

        public bool isCancelado(string folio)
        {
            return cancelada.Equals(scalar("SELECT " + estatus + " FROM " + tabla + " WHERE CVE_DOC = @p0", folio));
        }

        public void cancelar(string folio)
        {
            execute("UPDATE " + tabla + " SET " + estatus + " = @p0 WHERE CVE_DOC = @p1", cancelada, folio);
        }

        public string getObservacion(int clave)
        {
            return (string)scalar("SELECT STR_OBS FROM OBS_DOCC WHERE CVE_OBS = @p0", clave);
        }

        private int saveObservacion(Observacion observacion)
        {
            observacion.Folio = (int)scalar("INSERT INTO OBS_DOCC (STR_OBS) VALUES (@p0) RETURNING CVE_OBS", observacion.Content);
            return observacion.Folio;
        }

        /// <summary>
        /// Stores the document under its folio with its note, totals and lines (numbered from 1, each with its note).
        /// The lines of a purchase order are all still to be received.
        /// </summary>
        public void save(DocumentoCompraSae documento)
        {
            execute("INSERT INTO " + tabla + " (CVE_DOC, CVE_CLPV, SU_REFER, ENTREGA, NUM_ALMA, ESQUEMA, CAN_TOT, DES_TOT, IMP_TOT1, IMP_TOT4, IMPORTE, CVE_OBS) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11)",
                documento.Folio, documento.ClaveProveedor, documento.ReferenciaProveedor, documento.Entrega, documento.NumeroAlmacen, documento.Esquema,
                documento.Subtotal, documento.Descuento, documento.TotalIeps, documento.TotalIva, documento.Total, saveObservacion(documento.Observacion));
            int numero = 0;
            foreach (PartidaCompraSae p in documento.Partidas.Cast<PartidaCompraSae>())
            {
                p.NumeroPartida = ++numero;
                execute("INSERT INTO PAR_" + tabla + " (CVE_DOC, NUM_PAR, CVE_ART, CANT, PXR, COST, DESCU, IMPU1, IMPU4, TOT_PARTIDA, UNI_VENTA, NUM_ALM, ESQUEMA, CVE_OBS, DOC_ANT, PAR_ANT) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15)",
                    documento.Folio, p.NumeroPartida, p.Producto, p.Cantidad, tipo == "o" ? p.Cantidad : 0, p.CostoPorUnidad, p.PorcentajeDescuento, p.Ieps, p.Iva,
                    p.Total, p.UnidadMedida, p.NumeroAlmacen, p.Esquema, saveObservacion(p.Observacion), p.DocumentoEnlazado, p.PartidaEnlazada);
            }
        }

        /// <summary>Adds to the quantity still to be received of a line (a purchase receiving it passes a negative one).</summary>
        public void sumarPendiente(string folio, int partida, float cantidad)
        {
            execute("UPDATE PAR_" + tabla + " SET PXR = PXR + @p0 WHERE CVE_DOC = @p1 AND NUM_PAR = @p2", cantidad, folio, partida);
        }
    }
}

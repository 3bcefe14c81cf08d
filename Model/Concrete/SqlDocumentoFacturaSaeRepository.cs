using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Model.Concrete
{
    /// <summary>
    /// The sales documents of one kind in SAE: tipo F (FACTF/PAR_FACTF, invoices), R (delivery notes), D (returns)
    /// or C (quotes), and that kind's folio in FOLIOSF.
    /// </summary>
    public class SqlDocumentoFacturaSaeRepository : SqlRepository
    {
        public const string ACTIVO = "A";
        public const string CANCELADO = "C";

        public string Tipo { get; private set; }

        public SqlDocumentoFacturaSaeRepository(ISqlConnectionDB connection, string tipo) : base(connection, c => c.SAE)
        {
            if (!"FRDC".Contains(tipo) || tipo.Length != 1)
                throw new ArgumentException("Tipo de documento desconocido: " + tipo);
            Tipo = tipo;
        }

        public List<T> getAll<T>() where T : FACT, new()
        {
            return query<T>($"SELECT * FROM FACT{Tipo} ORDER BY FECHA_DOC DESC, CVE_DOC DESC");
        }

        public T get<T>(string cveDoc) where T : FACT, new()
        {
            return first<T>($"SELECT * FROM FACT{Tipo} WHERE CVE_DOC = @p0", cveDoc);
        }

        public List<T> getPartidas<T>(string cveDoc) where T : PAR_FACT, new()
        {
            return query<T>($"SELECT p.*, i.DESCR FROM PAR_FACT{Tipo} p LEFT JOIN INVE i ON i.CVE_ART = p.CVE_ART " +
                            "WHERE p.CVE_DOC = @p0 ORDER BY p.NUM_PAR", cveDoc);
        }

        /// <summary>The key the next document of this kind will take (series and folio).</summary>
        public string getFolioSiguiente()
        {
            return (string)scalar("SELECT SERIE || LPAD((ULT_DOC + 1)::text, 7, '0') FROM FOLIOSF WHERE TIP_DOC = @p0", Tipo);
        }

        /// <summary>Takes the next folio of this kind and returns its key.</summary>
        public string avanzarFolio()
        {
            return (string)scalar("UPDATE FOLIOSF SET ULT_DOC = ULT_DOC + 1 WHERE TIP_DOC = @p0 RETURNING SERIE || LPAD(ULT_DOC::text, 7, '0')", Tipo);
        }

        /// <summary>Writes the header and the lines; every line starts with all its quantity pending (PXS).</summary>
        public void insert(DocumentoBaseFactura documento)
        {
            execute($"INSERT INTO FACT{Tipo} (CVE_DOC, CVE_CLPV, CVE_VEND, STATUS, FECHA_DOC, CAN_TOT, DES_TOT, IMP_TOT1, IMP_TOT4, IMPORTE, " +
                    "NUM_ALMA, OBS) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11)",
                    documento.Folio, documento.ClaveCliente, documento.ClaveVendedor, ACTIVO, documento.FechaDocumento, documento.Subtotal,
                    documento.DescuentoTotal, documento.IepsTotal, documento.IvaTotal, documento.Total, documento.NumeroAlmacen, documento.Observacion.Content);
            int numero = 0;
            foreach (DocumentoBaseFactura_Partida p in documento.Partidas)
                execute($"INSERT INTO PAR_FACT{Tipo} (CVE_DOC, NUM_PAR, CVE_ART, CANT, PXS, PREC, COST, DESC1, COMI, IMPU1, IMPU4, NUM_ALM, " +
                        "UNI_VENTA, TIPO_PROD, CVE_ESQ, OBS, DOC_ANT, PAR_ANT, TIP_ANT) " +
                        "VALUES (@p0, @p1, @p2, @p3, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17)",
                        documento.Folio, ++numero, p.Producto, p.Cantidad, p.PrecioUnitario, p.Costo, p.Descuento, p.Comision, p.Ieps, p.Iva,
                        p.NumeroAlmacen, p.Unidad, p.TipoProd, p.Esquema, p.Observacion.Content, p.DocumentoAnterior, p.PartidaAnterior, p.TipoDocumentoAnterior);
        }

        public void setStatus(string cveDoc, string status)
        {
            execute($"UPDATE FACT{Tipo} SET STATUS = @p1 WHERE CVE_DOC = @p0", cveDoc, status);
        }

        /// <summary>Takes <paramref name="cantidad"/> (negative: gives it back) from what line numPar still has pending.</summary>
        public void surtir(string cveDoc, int numPar, double cantidad)
        {
            execute($"UPDATE PAR_FACT{Tipo} SET PXS = PXS - @p2 WHERE CVE_DOC = @p0 AND NUM_PAR = @p1", cveDoc, numPar, cantidad);
        }

        /// <summary>
        /// The client's active documents that still have pending lines, each with only those lines, their quantity
        /// being what is pending.
        /// </summary>
        public List<TDoc> getPendientesPorCliente<TDoc, TFact, TPar>(ClienteSae cliente, Func<string, VEND> vendedor)
            where TDoc : DocumentoBaseFactura, new() where TFact : FACT, new() where TPar : PAR_FACT, new()
        {
            var documentos = new List<TDoc>();
            foreach (TFact f in query<TFact>($"SELECT * FROM FACT{Tipo} WHERE CVE_CLPV = @p0 AND STATUS = @p1 ORDER BY CVE_DOC", cliente.CLAVE, ACTIVO))
            {
                var documento = new TDoc();
                documento.copyFrom(f, cliente, vendedor(f.CVE_VEND));
                foreach (TPar p in getPartidas<TPar>(f.CVE_DOC).Where(p => p.PXS > 0))
                {
                    DocumentoBaseFactura_Partida partida = documento.nuevaPartida();
                    partida.copyFrom(p);
                    partida.Cantidad = p.PXS;
                    documento.Partidas.Add(partida);
                }
                if (documento.Partidas.Count > 0)
                    documentos.Add(documento);
            }
            return documentos;
        }
    }
}

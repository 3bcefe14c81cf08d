/*
 * Base of the sales documents. It keeps header data in observable properties and computes every
 * total on demand from its lines. The client and the seller are each stored twice, as the object
 * and as its key, and because their setters are private only setCliente, setVendedor and copyFrom
 * change them. copyFrom with a FACT loads a saved header and then overwrites both keys with the
 * ones stored in that document. Subclasses supply nuevaPartida to create lines of their own kind.
 * Every line in Partidas must derive from DocumentoBaseFactura_Partida, because the totals cast
 * each line to that type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Model.Entities
{
    /// <summary>
    /// What the four kinds of sales document share: key, client, seller, warehouse, note, lines and totals.
    /// </summary>
    public abstract class DocumentoBaseFactura : EntidadObservable, IDocumentoBaseFactura
    {
        protected DocumentoBaseFactura()
        {
            Partidas = new ObservableCollection<IDocumentoBaseFactura_Partida>();
            Observacion = new Observacion();
            FechaDocumento = DateTime.Now;
        }

        public string Folio { get => get<string>(); set => set(value); }
        public DateTime FechaDocumento { get => get<DateTime>(); set => set(value); }
        public ClienteSae ClienteSae { get => get<ClienteSae>(); private set => set(value); }
        public VEND Vend { get => get<VEND>(); private set => set(value); }
        public string ClaveCliente { get => get<string>(); private set => set(value); }
        public string ClaveVendedor { get => get<string>(); private set => set(value); }
        public int NumeroAlmacen { get => get<int>(); set => set(value); }
        public TipoVenta TipoVenta { get => get<TipoVenta>(); set => set(value); }
        public string TipoFactura { get; set; }
        public double Comision { get; set; }
        public double Descuento { get; set; }
        public Observacion Observacion { get; private set; }
        public ObservableCollection<IDocumentoBaseFactura_Partida> Partidas { get; private set; }

        /// <summary>
        /// The cast throws InvalidCastException during enumeration if a line implements the
        /// interface but is not a DocumentoBaseFactura_Partida.
        /// </summary>
        private IEnumerable<DocumentoBaseFactura_Partida> lineas => Partidas.Cast<DocumentoBaseFactura_Partida>();
        public double Subtotal => lineas.Sum(p => p.Importe);
        public double DescuentoTotal => lineas.Sum(p => p.MontoDescuento);
        public double IepsTotal => lineas.Sum(p => p.MontoIeps);
        public double IvaTotal => lineas.Sum(p => p.MontoIva);
        /// <summary>
        /// Each total is summed afresh from the lines on every read and is never cached. For
        /// example, a subtotal of 100, a discount of 10, IEPS of 0 and IVA of 14.4 give a total of
        /// 104.4.
        /// </summary>
        public double Total => Subtotal - DescuentoTotal + IepsTotal + IvaTotal;

        /// <summary>The client's balance once this document is added to it.</summary>
        public float NuevoSaldoCliente => (float)((ClienteSae?.SALDO ?? 0) + Total);

        /// <summary>A new empty line of this document's kind.</summary>
        public abstract DocumentoBaseFactura_Partida nuevaPartida();

        public void setCliente(ClienteSae cliente)
        {
            // The object and its key are kept together, and a null client clears both.
            ClienteSae = cliente;
            ClaveCliente = cliente?.CLAVE;
        }

        public void setVendedor(VEND vendedor)
        {
            Vend = vendedor;
            ClaveVendedor = vendedor?.CVE_VEND;
        }

        /// <summary>Loads the header of a document saved in SAE.</summary>
        public void copyFrom(FACT documento, ClienteSae cliente, VEND vendedor)
        {
            Folio = documento.CVE_DOC;
            FechaDocumento = documento.FECHA_DOC;
            NumeroAlmacen = documento.NUM_ALMA;
            Observacion.Content = documento.OBS;
            setCliente(cliente);
            setVendedor(vendedor);
            // These lines overwrite the keys that setCliente and setVendedor set just above with
            // the ones stored in the document, so the keys stay filled even when cliente or
            // vendedor is null or differs from the document.
            ClaveCliente = documento.CVE_CLPV;
            ClaveVendedor = documento.CVE_VEND;
        }

        /// <summary>Takes client and seller from the document this one is linked to (none when null).</summary>
        public void copyFrom(DocumentoBaseFactura origen)
        {
            // With no origin, the current client and seller are left as they are.
            if (origen == null)
                return;
            setCliente(origen.ClienteSae);
            setVendedor(origen.Vend);
        }
    }
}

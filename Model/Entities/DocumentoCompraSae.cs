/*
 * Holds the header of a purchase document being edited, with its lines in a bindable collection
 * and totals summed from them. Header properties store their values in the base class and raise a
 * change event under their own name when set; a property never set reads as its type's default.
 * The totals are recomputed on every read and raise no event when a line changes. copyFrom fills
 * the header from a saved record, and the supplier key ends up taken from the record, not from the
 * supplier passed in.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Model.Entities
{
    /// <summary>
    /// A SAE purchase document being captured or opened: header, supplier, note, lines and the totals worked out
    /// from the lines.
    /// </summary>
    public abstract class DocumentoCompraSae : Notificable, IDocumentoBaseCompra
    {
        public string Folio { get => get<string>(); set => set(value); }
        public DateTime Fecha { get => get<DateTime>(); set => set(value); }
        public Proveedor Proveedor { get => get<Proveedor>(); set => set(value); }
        public string ClaveProveedor { get => get<string>(); set => set(value); }
        public int NumeroAlmacen { get => get<int>(); set => set(value); }
        public int Esquema { get => get<int>(); set => set(value); }
        public string ReferenciaProveedor { get => get<string>(); set => set(value); }
        public string Entrega { get => get<string>(); set => set(value); }
        public float DescuentoSugerido { get => get<float>(); set => set(value); }
        /// <summary>
        /// Plain property: setting it raises no change event.
        /// </summary>
        public int PartidasOriginales { get; set; }
        public Observacion Observacion { get; set; } = new Observacion();
        public ObservableCollection<IDocumentoBaseCompra_Partida> Partidas { get; set; } = new ObservableCollection<IDocumentoBaseCompra_Partida>();

        /// <summary>
        /// Lines that are not PartidaCompraSae are left out of every total; with no lines each
        /// total is 0.
        /// </summary>
        public float Subtotal => lineas.Sum(p => p.Subtotal);
        public float Descuento => lineas.Sum(p => p.ImporteDescuento);
        public float TotalIeps => lineas.Sum(p => p.ImporteIeps);
        public float TotalIva => lineas.Sum(p => p.ImporteIva);
        public float Total => lineas.Sum(p => p.Total);

        private IEnumerable<PartidaCompraSae> lineas => Partidas.OfType<PartidaCompraSae>();

        public void setProveedor(Proveedor proveedor)
        {
            Proveedor = proveedor;
            // A null supplier leaves the key null as well.
            ClaveProveedor = proveedor?.Clave;
        }

        /// <summary>Fills the header from a saved SAE header and its supplier.</summary>
        public void copyFrom(COMPX encabezado, Proveedor proveedor)
        {
            setProveedor(proveedor);
            // Runs after setProveedor, so the saved record's supplier key replaces the one taken
            // from the supplier.
            ClaveProveedor = encabezado.CVE_CLPV;
            Folio = encabezado.CVE_DOC;
            Fecha = encabezado.FECHA_DOC;
            ReferenciaProveedor = encabezado.SU_REFER;
            Entrega = encabezado.ENTREGA;
            NumeroAlmacen = encabezado.NUM_ALMA;
            Esquema = encabezado.ESQUEMA;
            // Only the folio is set here, on the note object the document already holds; its
            // content is left as it was.
            Observacion.Folio = encabezado.CVE_OBS;
        }
    }
}

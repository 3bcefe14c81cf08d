/*
 * Models one line of a purchase document being edited, whose amounts are derived from quantity,
 * unit cost and percent rates each time they are read. Each stored property raises a change event
 * under its own name when set. Two copyFrom overloads fill the line either from a saved record or
 * from another document's line, mark it assigned, and return it cast to the caller's subclass.
 */
namespace Model.Entities
{
    /// <summary>
    /// A line of a SAE purchase document being captured: the product, quantity, unit cost, discount and tax rates
    /// in percent, the warehouse, and the document and line it was linked from.
    /// </summary>
    public abstract class PartidaCompraSae : Notificable, IDocumentoBaseCompra_Partida
    {
        public int NumeroPartida { get => get<int>(); set => set(value); }
        public string Producto { get => get<string>(); set => set(value); }
        public string Descripcion { get => get<string>(); set => set(value); }
        public string UnidadMedida { get => get<string>(); set => set(value); }
        public string TipoProducto { get => get<string>(); set => set(value); }
        public float Existencia { get => get<float>(); set => set(value); }
        public float Cantidad { get => get<float>(); set => set(value); }
        public float PrecioUnitario { get => get<float>(); set => set(value); }
        public float CostoPorUnidad { get => get<float>(); set => set(value); }
        public float Descuento { get => get<float>(); set => set(value); }
        public int Esquema { get => get<int>(); set => set(value); }
        public float Iva { get => get<float>(); set => set(value); }
        public float Ieps { get => get<float>(); set => set(value); }
        public int NumeroAlmacen { get => get<int>(); set => set(value); }
        public float PXR { get => get<float>(); set => set(value); }
        public bool IsAssigned { get => get<bool>(); set => set(value); }
        public bool IsBindingToDocument { get => get<bool>(); set => set(value); }
        public string DocumentoEnlazado { get => get<string>(); set => set(value); }
        public int PartidaEnlazada { get => get<int>(); set => set(value); }
        public Observacion Observacion { get; set; } = new Observacion();

        /// <summary>
        /// Subclasses may override the percentage used; by default Descuento is read as a percent.
        /// </summary>
        public virtual float PorcentajeDescuento => Descuento;
        public float Subtotal => Cantidad * CostoPorUnidad;
        /// <summary>
        /// Worked example: 2 units at 50 give a Subtotal of 100; a Descuento of 10 gives 10, an
        /// Ieps of 8 on the remaining 90 gives 7.2, and an Iva of 16 on 97.2 gives 15.552, so Total
        /// is 112.752. IEPS is charged on the discounted amount, and IVA on that amount plus IEPS.
        /// </summary>
        public float ImporteDescuento => Subtotal * PorcentajeDescuento / 100;
        public float ImporteIeps => (Subtotal - ImporteDescuento) * Ieps / 100;
        public float ImporteIva => (Subtotal - ImporteDescuento + ImporteIeps) * Iva / 100;
        public float Total => Subtotal - ImporteDescuento + ImporteIeps + ImporteIva;

        /// <summary>Fills the line from a saved SAE line.</summary>
        protected T copyFrom<T>(PAR_COMPX par) where T : PartidaCompraSae
        {
            NumeroPartida = par.NUM_PAR;
            Producto = par.CVE_ART;
            Descripcion = par.DESCR;
            UnidadMedida = par.UNI_VENTA;
            Cantidad = par.CANT;
            CostoPorUnidad = par.COST;
            // The saved record has one cost column, so both the cost and the unit price take it.
            PrecioUnitario = par.COST;
            Descuento = par.DESCU;
            Esquema = par.ESQUEMA;
            // IMPU4 feeds the IVA rate and IMPU1 the IEPS rate.
            Iva = par.IMPU4;
            Ieps = par.IMPU1;
            NumeroAlmacen = par.NUM_ALM;
            PXR = par.PXR;
            DocumentoEnlazado = par.DOC_ANT;
            PartidaEnlazada = par.PAR_ANT;
            IsAssigned = true;
            // A line counts as linked only when the record names a previous document.
            IsBindingToDocument = !string.IsNullOrEmpty(par.DOC_ANT);
            Observacion = new Observacion { Folio = par.CVE_OBS };
            // Throws InvalidCastException if this object is not a T.
            return (T)this;
        }

        /// <summary>Copies a line of another document as a line linked to it.</summary>
        protected T copyFrom<T>(PartidaCompraSae partida, string folio) where T : PartidaCompraSae
        {
            Producto = partida.Producto;
            Descripcion = partida.Descripcion;
            UnidadMedida = partida.UnidadMedida;
            TipoProducto = partida.TipoProducto;
            Cantidad = partida.Cantidad;
            CostoPorUnidad = partida.CostoPorUnidad;
            PrecioUnitario = partida.PrecioUnitario;
            Descuento = partida.Descuento;
            Esquema = partida.Esquema;
            Iva = partida.Iva;
            Ieps = partida.Ieps;
            NumeroAlmacen = partida.NumeroAlmacen;
            // NumeroPartida, PXR and Observacion are not copied: the line keeps its own number and
            // note, and points to its source by folio and line number.
            DocumentoEnlazado = folio;
            PartidaEnlazada = partida.NumeroPartida;
            IsAssigned = true;
            IsBindingToDocument = true;
            return (T)this;
        }
    }
}

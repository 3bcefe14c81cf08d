/*
 * Base of the sales lines. Its values live in the EntidadObservable store through get and set. The
 * amounts derive from the percentages in a fixed chain: the discount applies to the importe, IEPS
 * applies to the discounted amount, and IVA applies to the discounted amount plus IEPS. copyFrom
 * loads a saved PAR_FACT row. desde and copia let subclasses create lines of their own type, and
 * copia clones every stored value of another line, then points the copy back at the source
 * document and line.
 */
namespace Model.Entities
{
    /// <summary>
    /// What the four kinds of sales line share: the product, quantity, price, taxes (percentages) and, for a line
    /// copied from another document, the key, line number and kind (F, R, C) of that document.
    /// </summary>
    public abstract class DocumentoBaseFactura_Partida : EntidadObservable, IDocumentoBaseFactura_Partida
    {
        protected DocumentoBaseFactura_Partida()
        {
            Observacion = new Observacion();
        }

        public int NumeroPartida { get => get<int>(); set => set(value); }
        public string Producto { get => get<string>(); set => set(value); }
        public string Descripcion { get => get<string>(); set => set(value); }
        public double Cantidad { get => get<double>(); set => set(value); }
        public double PrecioUnitario { get => get<double>(); set => set(value); }
        public double Costo { get => get<double>(); set => set(value); }
        public double Descuento { get => get<double>(); set => set(value); }
        public double Comision { get => get<double>(); set => set(value); }
        public double Ieps { get => get<double>(); set => set(value); }
        public double Iva { get => get<double>(); set => set(value); }
        public int Esquema { get => get<int>(); set => set(value); }
        public string Unidad { get => get<string>(); set => set(value); }
        public double Existencia { get => get<double>(); set => set(value); }
        public string TipoProd { get => get<string>(); set => set(value); }
        public string Linea { get => get<string>(); set => set(value); }
        public int NumeroAlmacen { get => get<int>(); set => set(value); }
        public TipoVenta TipoVenta { get => get<TipoVenta>(); set => set(value); }
        public bool IsAssigned { get => get<bool>(); set => set(value); }
        public bool IsBindingToDocument { get => get<bool>(); set => set(value); }
        public string DocumentoAnterior { get => get<string>(); set => set(value); }
        public int PartidaAnterior { get => get<int>(); set => set(value); }
        public string TipoDocumentoAnterior { get => get<string>(); set => set(value); }
        public Observacion Observacion { get; private set; }

        /// <summary>
        /// Worked example: a quantity of 2 at 50 gives an Importe of 100. A Descuento of 10 then
        /// gives 10, an Ieps of 8 gives (100 − 10) · 8 / 100 = 7.2, and an Iva of 16 gives (90 +
        /// 7.2) · 16 / 100 = 15.552.
        /// </summary>
        public double Importe => Cantidad * PrecioUnitario;
        /// <summary>The least unit price the line may be sold at: its cost.</summary>
        public double PrecioConMargen => Costo;
        public double MontoDescuento => Importe * Descuento / 100;
        public double MontoIeps => (Importe - MontoDescuento) * Ieps / 100;
        public double MontoIva => (Importe - MontoDescuento + MontoIeps) * Iva / 100;

        /// <summary>Loads a line saved in SAE; it stays bound to its document.</summary>
        public void copyFrom(PAR_FACT p)
        {
            NumeroPartida = p.NUM_PAR;
            Producto = p.CVE_ART;
            Descripcion = p.DESCR;
            Cantidad = p.CANT;
            PrecioUnitario = p.PREC;
            Costo = p.COST;
            // Only DESC1 is read, because the line keeps a single discount percentage.
            Descuento = p.DESC1;
            Comision = p.COMI;
            Ieps = p.IMPU1;
            Iva = p.IMPU4;
            Esquema = p.CVE_ESQ;
            Unidad = p.UNI_VENTA;
            TipoProd = p.TIPO_PROD;
            NumeroAlmacen = p.NUM_ALM;
            DocumentoAnterior = p.DOC_ANT;
            PartidaAnterior = p.PAR_ANT;
            TipoDocumentoAnterior = p.TIP_ANT;
            Observacion.Content = p.OBS;
            IsAssigned = IsBindingToDocument = true;
        }

        /// <summary>
        /// The new() constraint requires a parameterless constructor, which lets a subclass build a
        /// line from a PAR_FACT in one call.
        /// </summary>
        protected static T desde<T>(PAR_FACT p) where T : DocumentoBaseFactura_Partida, new()
        {
            var partida = new T();
            partida.copyFrom(p);
            return partida;
        }

        /// <summary>A copy of a line of the document <paramref name="folio"/> of kind <paramref name="tipo"/>.</summary>
        protected static T copia<T>(IDocumentoBaseFactura_Partida origen, string folio, string tipo) where T : DocumentoBaseFactura_Partida, new()
        {
            // The cast throws InvalidCastException if origen is some other implementation of the
            // interface.
            var o = (DocumentoBaseFactura_Partida)origen;
            var partida = new T();
            // This copies every stored value, including NumeroPartida, the quantities and the
            // origin's own DocumentoAnterior fields, which the lines below then overwrite.
            // Observacion is a separate object outside the store, so its text is copied by hand.
            foreach (var valor in o.valores)
                partida.valores[valor.Key] = valor.Value;
            partida.Observacion.Content = o.Observacion.Content;
            partida.DocumentoAnterior = folio;
            partida.PartidaAnterior = o.NumeroPartida;
            partida.TipoDocumentoAnterior = tipo;
            partida.IsAssigned = partida.IsBindingToDocument = true;
            return partida;
        }
    }
}

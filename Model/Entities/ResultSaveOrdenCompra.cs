namespace Model.Entities
{
    /// <summary>The orders, with and without IVA, into which a purchase order was split and saved, and their PDFs.</summary>
    public class ResultSaveOrdenCompra
    {
        public bool Fail { get; set; }
        public AltaOrdenCompraSae OrdenConIva { get; set; }
        public AltaOrdenCompraSae OrdenSinIva { get; set; }
        public string PathOrdenConIva { get; set; }
        public string PathOrdenSinIva { get; set; }
    }
}

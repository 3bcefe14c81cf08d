namespace Model.Entities
{
    /// <summary>A SAE purchase return being captured or opened.</summary>
    public class AltaCompraDevolucionSae : DocumentoCompraSae
    {
        public string FolioDevolucion { get => Folio; set => Folio = value; }
        public string EntregarA { get => Entrega; set => Entrega = value; }
        public string TipoDevolucion { get; set; }
    }
}

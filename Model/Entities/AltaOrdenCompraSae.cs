namespace Model.Entities
{
    /// <summary>A SAE purchase order being captured or opened.</summary>
    public class AltaOrdenCompraSae : DocumentoCompraSae
    {
        public string TipoOrden { get; set; }
        public string TipoPedido { get; set; }
    }
}

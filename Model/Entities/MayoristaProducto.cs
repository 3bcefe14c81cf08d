namespace Model.Entities
{
    /// <summary>
    /// A product of a wholesaler's price list.
    /// </summary>
    public class MayoristaProducto
    {
        public int MayoristaId { get; set; }
        public string CVE_ART { get; set; }
        public float PRECIO { get; set; }
    }
}

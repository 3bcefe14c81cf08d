namespace Model.Entities
{
    /// <summary>A product key with a price, handed to the price-change and registration screens.</summary>
    public class CodigoPrecio
    {
        public string CVE_ART { get; set; }
        public float PRECIO { get; set; }
    }
}

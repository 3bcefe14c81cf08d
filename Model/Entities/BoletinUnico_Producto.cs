namespace Model.Entities
{
    /// <summary>A product of a BUP bulletin.</summary>
    public class BoletinUnico_Producto
    {
        public string CVE_ART { get; set; }
        public string DESCR { get; set; }
    }
}

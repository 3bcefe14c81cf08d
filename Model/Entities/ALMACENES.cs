namespace Model.Entities
{
    /// <summary>An SAE warehouse.</summary>
    public class ALMACENES
    {
        public int CVE_ALM { get; set; }
        public string DESCR { get; set; }
    }
}

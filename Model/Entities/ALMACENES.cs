namespace Model.Entities
{
    /// <summary>
    /// A warehouse of SAE.
    /// </summary>
    public class ALMACENES
    {
        public int CVE_ALM { get; set; }
        public string DESCR { get; set; }
    }
}

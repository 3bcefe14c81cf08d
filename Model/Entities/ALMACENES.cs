namespace Model.Entities
{
    /// <summary>A SAE warehouse (ALMACENES).</summary>
    public class ALMACENES
    {
        public int CVE_ALM { get; set; }
        public string DESCR { get; set; }

        public override string ToString() => CVE_ALM + " " + DESCR;
    }
}

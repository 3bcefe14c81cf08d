namespace Model.Entities
{
    /// <summary>
    /// A line of a SAE remisión (table PAR_FACTR): the units of one product, its price before tax, cost and IVA.
    /// </summary>
    public class ProductoRemision
    {
        public string CVE_DOC { get; set; }
        public int NUM_PAR { get; set; }
        public string CVE_ART { get; set; }
        public string DESCR { get; set; }
        public float CANT { get; set; }
        public float PREC { get; set; }
        public float COST { get; set; }
        public float IMPU4 { get; set; }
        public float TOTIMP4 { get; set; }
        public float TOT_PARTIDA { get; set; }
        public int NUM_ALM { get; set; }
    }
}

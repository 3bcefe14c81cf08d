namespace Model.Entities
{
    /// <summary>
    /// A product of the SAE inventory (table INVE): stock, costs, line, supplier and tax scheme.
    /// </summary>
    public class Inve
    {
        public string CVE_ART { get; set; }
        public string DESCR { get; set; }
        public string LIN_PROD { get; set; }
        public string UNI_MED { get; set; }
        public string CVE_PROV { get; set; }
        public string CATEGORIA { get; set; }
        public int CVE_ESQIMPU { get; set; }
        public float EXIST { get; set; }
        public float ULT_COSTO { get; set; }
        public float COSTO_PROM { get; set; }
    }
}

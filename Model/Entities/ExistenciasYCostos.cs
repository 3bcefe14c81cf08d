namespace Model.Entities
{
    /// <summary>
    /// Stock and cost of a product, or of a whole department when CVE_ART is empty.
    /// </summary>
    public class ExistenciasYCostos
    {
        public string LIN_PROD { get; set; }
        public string CVE_ART { get; set; }
        public string DESCR { get; set; }
        public float EXIST { get; set; }
        public float ULT_COSTO { get; set; }
        public float COSTO_PROM { get; set; }
        public float COSTO_TOTAL { get; set; }
    }
}

namespace Model.Entities
{
    /// <summary>
    /// A row of the consolidated RVU: the units a product sold in every branch in a date range.
    /// </summary>
    public class RegistroRVUConsolidado
    {
        public string CVE_ART { get; set; }
        public string DESCR { get; set; }
        public string LIN_PROD { get; set; }
        public int SUCURSALES { get; set; }
        public float CANT { get; set; }
        public float VENTA { get; set; }
        public float COSTO { get; set; }
        public float UTILIDAD { get; set; }
    }
}

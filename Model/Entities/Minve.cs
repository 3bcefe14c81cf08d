namespace Model.Entities
{
    /// <summary>
    /// A row of the RVU (sales, cost and profit): the SAE stock movements (MINVE) that took units out in a date
    /// range, summed by product (or by line, when LIN_PROD alone is filled).
    /// </summary>
    public class Minve
    {
        public string CVE_ART { get; set; }
        public string DESCR { get; set; }
        public string LIN_PROD { get; set; }
        public float CANT { get; set; }
        public float VENTA { get; set; }
        public float COSTO { get; set; }
        public float UTILIDAD { get; set; }
        public float EXIST { get; set; }
    }
}

namespace Model.Entities
{
    /// <summary>An SAE INVE row as it is copied into the ERP's backup of the inventory (INVEERP).</summary>
    public class RespaldoProducto
    {
        public string CVE_ART { get; set; }
        public string DESCR { get; set; }
        public string LIN_PROD { get; set; }
        public string UNI_MED { get; set; }
    }
}

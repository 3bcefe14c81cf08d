namespace Model.Entities
{
    /// <summary>
    /// The copy of a customer's data that a SAE document keeps (table INFCLI).
    /// </summary>
    public class InfCli
    {
        public int CVE_INFO { get; set; }
        public string CVE_CLIE { get; set; }
        public string NOMBRE { get; set; }
        public string RFC { get; set; }
    }
}

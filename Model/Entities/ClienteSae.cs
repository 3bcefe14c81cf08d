/*
 * Adds the customer-only CLIE columns to those of PersonaSae. Its text columns start as empty
 * strings rather than null, and unlike ClienteErp they carry no default codes, so a value such as
 * IMPRIR must be set explicitly.
 */
namespace Model.Entities
{
    /// <summary>
    /// A row of SAE's customer table CLIE.
    /// </summary>
    public class ClienteSae : PersonaSae
    {
        public string TIPO_EMPRESA { get; set; } = "";
        public string MATRIZ { get; set; } = "";
        public string IMPRIR { get; set; } = "";
        public string MAIL { get; set; } = "";
        public string ENVIOSILEN { get; set; } = "";
        public string PROSPECTO { get; set; } = "";
        public int NIVELSEC { get; set; }
        public double SALDO { get; set; }
        public double ULT_PAGOM { get; set; }
        public double ULT_COMPM { get; set; }
        public double VENTAS { get; set; }
        public int CVE_OBS { get; set; }
    }
}

namespace Model.Entities
{
    /// <summary>
    /// A customer as the ERP keeps it (table clienteerp); saved, it is also written to SAE's CLIE.
    /// </summary>
    public class ClienteErp : PersonaErp
    {
        public const string TIPO_MATRIZ = "M";
        public const string TIPO_SUCURSAL = "S";

        public string TIPO_EMPRESA { get; set; } = TIPO_MATRIZ;
        public string MATRIZ { get; set; } = "";
        public string TIPO_CLIENTE { get; set; } = "";
        public string origen_fuente { get; set; } = "";
        public string sexo { get; set; } = "";
        public string IMPRIR { get; set; } = "S";
        public string MAIL { get; set; } = "S";
        public string ENVIOSILEN { get; set; } = "N";
        public string PROSPECTO { get; set; } = "N";
        public int NIVELSEC { get; set; }
        public double SALDO { get; set; }
        public double ULT_PAGOM { get; set; }
        public double ULT_COMPM { get; set; }
        public double VENTAS { get; set; }
        public int CVE_OBS { get; set; }
        /// <summary>Which data the invoices use: 0 its own, 1 or 2 those of the billing customer 1 or 2.</summary>
        public string FACTURA_DEFAULT { get; set; } = "0";
        /// <summary>The keys of the customers whose data may be used to invoice this one ("" for none).</summary>
        public string clave_fact1 { get; set; } = "";
        public string clave_fact2 { get; set; } = "";

        public void setDatosFact1(ClienteErp cliente)
        {
            clave_fact1 = cliente?.CLAVE ?? "";
        }

        public void setDatosFact2(ClienteErp cliente)
        {
            clave_fact2 = cliente?.CLAVE ?? "";
        }
    }
}

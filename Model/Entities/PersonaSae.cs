/*
 * Holds the columns a customer and a supplier share in SAE, with every text defaulting to empty
 * except STATUS, which starts as A, and CON_CREDITO, which starts as N.
 */
namespace Model.Entities
{
    /// <summary>
    /// The columns SAE's customer (CLIE) and supplier (PROV) tables share. NOMBRE is the whole name.
    /// </summary>
    public abstract class PersonaSae
    {
        public string CLAVE { get; set; } = "";
        public string STATUS { get; set; } = "A";
        public string NOMBRE { get; set; } = "";
        public string RFC { get; set; } = "";
        public string CURP { get; set; } = "";
        public string CALLE { get; set; } = "";
        public string NUMINT { get; set; } = "";
        public string NUMEXT { get; set; } = "";
        public string CRUZAMIENTOS { get; set; } = "";
        public string CRUZAMIENTOS2 { get; set; } = "";
        public string COLONIA { get; set; } = "";
        public string CODIGO { get; set; } = "";
        public string LOCALIDAD { get; set; } = "";
        public string MUNICIPIO { get; set; } = "";
        public string ESTADO { get; set; } = "";
        /// <summary>
        /// Empty by default, unlike the MEXICO default in PersonaErp.
        /// </summary>
        public string PAIS { get; set; } = "";
        public string CLASIFIC { get; set; } = "";
        public string CVE_ZONA { get; set; } = "";
        public string EMAILPRED { get; set; } = "";
        public string CUENTA_CONTABLE { get; set; } = "";
        public string CON_CREDITO { get; set; } = "N";
        /// <summary>
        /// A float here, while PersonaErp keeps LIMCRED as a double.
        /// </summary>
        public float LIMCRED { get; set; }
        public int DIASCRED { get; set; }
    }
}

namespace Model.Entities
{
    /// <summary>
    /// A supplier as the ERP keeps it (table proveedorerp); saved, it is also written to SAE's PROV.
    /// FORMA_PAGO is the index of the payment form (2 = transfer); BANCO "-1" means no bank.
    /// TIP_TERCERO and TIP_OPERA are the DIOT third-party and operation types (0 = not chosen).
    /// </summary>
    public class ProveedorErp : PersonaErp
    {
        public string CON_CREDITO { get; set; } = "S";
        public int FORMA_PAGO { get; set; }
        public string BANCO { get; set; } = "-1";
        public string TITULAR_CUENTA { get; set; } = "";
        public string SUCURSAL_BANCO { get; set; } = "";
        public string CUENTA_BANCO { get; set; } = "";
        public string CLABE { get; set; } = "";
        public int TIP_TERCERO { get; set; }
        public int TIP_OPERA { get; set; }
    }
}

namespace Model.Entities
{
    /// <summary>
    /// The multi-warehouse settings kept in the ERP: this store's SAE warehouse, and whether its stock is sent to
    /// the linked server.
    /// </summary>
    public class ConfiguracionMultialmacen
    {
        public int AlmacenDefault { get; set; } = 1;
        public int MultialmacenActivado { get; set; }
    }
}

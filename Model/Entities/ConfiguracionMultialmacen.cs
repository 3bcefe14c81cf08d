namespace Model.Entities
{
    /// <summary>
    /// The SAE warehouse this installation works on and how products replicate to the other warehouses (flags 1/0).
    /// </summary>
    public class ConfiguracionMultialmacen
    {
        public int AlmacenDefault { get; set; }
        public int ReplicacionAutomatica { get; set; }
        public int MultialmacenActivado { get; set; }
        public bool EsSucursal { get; set; }
    }
}

namespace Model.Entities
{
    public class ConfiguracionMultialmacen
    {
        /// <summary>1 when a new product goes to every warehouse.</summary>
        public int ReplicacionAutomatica { get; set; }
    }
}

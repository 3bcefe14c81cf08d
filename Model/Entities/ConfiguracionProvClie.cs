namespace Model.Entities
{
    /// <summary>
    /// Whether suppliers' and customers' keys are numbered automatically, and the address that receives notices.
    /// </summary>
    public class ConfiguracionProvClie
    {
        public bool ProveedorAutomatico { get; set; }
        public bool ClienteAutomatico { get; set; }
        public string EmailAvisos { get; set; }
    }
}

namespace Model.Entities
{
    /// <summary>
    /// Settings of the supplier and customer catalogues: whether their keys are numbered automatically
    /// (the default) or typed by hand.
    /// </summary>
    public class ConfiguracionProvClie
    {
        public bool ProveedorAutomatico { get; set; } = true;
        public bool ClienteAutomatico { get; set; } = true;
    }
}

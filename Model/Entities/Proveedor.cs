namespace Model.Entities
{
    /// <summary>A supplier (SAE PROV).</summary>
    public class Proveedor
    {
        public string Clave { get; set; }
        public string Nombre { get; set; }
    }
}

namespace Model.Entities
{
    /// <summary>
    /// A customer category.
    /// </summary>
    public class TipoCliente
    {
        public int Clave { get; set; }
        public string Clasf { get; set; }
        public string Descripcion { get; set; }
    }
}

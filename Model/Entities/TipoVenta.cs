namespace Model.Entities
{
    /// <summary>
    /// A sale type.
    /// </summary>
    public class TipoVenta
    {
        public int Clave { get; set; }
        public string Descripcion { get; set; }
    }
}

namespace Model.Entities
{
    /// <summary>
    /// A customer type: its number, its short code (Clasf, kept in ClienteErp.TIPO_CLIENTE) and description.
    /// </summary>
    public class TipoCliente
    {
        public int Clave { get; set; }
        public string Clasf { get; set; }
        public string Descripcion { get; set; }
    }
}

namespace Model.Entities
{
    /// <summary>
    /// A client in the ERP's own table; CLAVE is its key in SAE, TIPO_CLIENTE its category (TipoCliente.Clasf).
    /// </summary>
    public class ClienteErp
    {
        public string CLAVE { get; set; }
        public string NOMBRE { get; set; }
        public string TIPO_CLIENTE { get; set; }
    }
}

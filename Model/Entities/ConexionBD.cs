namespace Model.Entities
{
    /// <summary>
    /// Settings of one database connection (a section of <see cref="Configuracion"/>).
    /// </summary>
    public class ConexionBD
    {
        public string Servidor { get; set; }
        public int Puerto { get; set; }
        public string BaseDeDatos { get; set; }
        public string Usuario { get; set; }
        public string Password { get; set; }
    }
}

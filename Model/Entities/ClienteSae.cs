namespace Model.Entities
{
    /// <summary>
    /// A customer of SAE (table CLIE).
    /// </summary>
    public class ClienteSae
    {
        public string CLAVE { get; set; }
        public string NOMBRE { get; set; }
        public string RFC { get; set; }
    }
}

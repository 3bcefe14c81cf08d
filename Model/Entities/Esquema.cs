namespace Model.Entities
{
    /// <summary>
    /// A tax scheme (SAE table IMPU): its IVA and IEPS rates in percent.
    /// </summary>
    public class Esquema
    {
        public string Clave { get; set; }
        public string Descripcion { get; set; }
        public float Iva { get; set; }
        public float Ieps { get; set; }
    }
}

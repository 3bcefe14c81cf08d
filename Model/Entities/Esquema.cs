/*
 * Describes one tax scheme: its key, description, and its IVA and IEPS rates.
 */
namespace Model.Entities
{
    /// <summary>An SAE tax scheme (IMPU).</summary>
    public class Esquema
    {
        public string Clave { get; set; }
        public string Descripcion { get; set; }
        public float Iva { get; set; }
        public float Ieps { get; set; }
    }
}

/*
 * Data holder for a supplier; SUSPENDIDO is the STATUS code "S" that callers compare STATUS
 * against.
 */
namespace Model.Entities
{
    /// <summary>
    /// A supplier (SAE table PROV).
    /// </summary>
    public class Proveedor
    {
        public const string SUSPENDIDO = "S";

        public string Clave { get; set; }
        public string Nombre { get; set; }
        public string Calle { get; set; }
        public string Localidad { get; set; }
        public string STATUS { get; set; }
    }
}

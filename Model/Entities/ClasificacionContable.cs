/*
 * An accounting classification, held as a plain key and description pair.
 */
namespace Model.Entities
{
    public class ClasificacionContable
    {
        public string Clave { get; set; }
        public string Descripcion { get; set; }
    }
}

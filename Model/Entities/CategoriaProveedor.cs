/*
 * A supplier category, held as a plain key and description pair.
 */
namespace Model.Entities
{
    public class CategoriaProveedor
    {
        public string Clave { get; set; }
        public string Descripcion { get; set; }
    }
}

/*
 * A costing method, held as a plain key and description pair.
 */
namespace Model.Entities
{
    public class Costeo
    {
        public string Clave { get; set; }
        public string Descripcion { get; set; }
    }
}

/*
 * A unit of measure catalogue entry: its key and its description.
 */
namespace Model.Entities
{
    public class UnidadMedida
    {
        public string Clave { get; set; }
        public string Descripcion { get; set; }
    }
}

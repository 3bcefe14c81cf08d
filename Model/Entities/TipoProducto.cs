/*
 * Two item kinds; Producto is 0, so it is the default.
 */
namespace Model.Entities
{
    public enum TipoProducto
    {
        Producto,
        Servicio
    }
}

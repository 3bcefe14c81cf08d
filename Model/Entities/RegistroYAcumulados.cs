/*
 * Empty section of Producto; Producto.clone gives each copy a new instance.
 */
namespace Model.Entities
{
    public class RegistroYAcumulados
    {
    }
}

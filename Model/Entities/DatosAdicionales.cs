/*
 * An empty class with no members, so it holds and computes nothing.
 */
namespace Model.Entities
{
    public class DatosAdicionales
    {
    }
}

/*
 * Kinds of history entry, stored by name in RegistroHistorial.Tipo.
 */
namespace Model.Entities
{
    public enum RegistroHistorialTipo
    {
        NUEVO_PRODUCTO,
        CAMBIO_PRECIO,
        ORDEN_DE_COMPRA
    }
}

/*
 * Enum TipoPartidaFactura with members R, F, D and C fixed at 0 to 3.
 */
namespace Sylania.CatalogoFacturacion
{
    public enum TipoPartidaFactura
    {
        R = 0,
        F = 1,
        D = 2,
        C = 3
    }
}

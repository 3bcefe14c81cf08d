/*
 * Enum TipoPartidaCompra with members O, C and D fixed at 0, 1 and 2.
 */
namespace Sylania.CatalogoCompras
{
    public enum TipoPartidaCompra
    {
        O = 0,
        C = 1,
        D = 2
    }
}

namespace Sylania.Catalogos
{
    /// <summary>
    /// The filter tabs of the supplier list, in their order.
    /// </summary>
    public enum TabProveedores
    {
        ACTIVOS = 0,
        INACTIVOS = 1,
        CHECAR = 2
    }
}

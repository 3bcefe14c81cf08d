namespace Sylania.Catalogos
{
    /// <summary>
    /// The filter tabs of the customer list, in their order.
    /// </summary>
    public enum TabClientes
    {
        ACTIVOS = 0,
        INACTIVOS = 1,
        CHECAR = 2
    }
}

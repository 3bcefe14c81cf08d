namespace Model.Entities
{
    /// <summary>
    /// The kinds of history record.
    /// </summary>
    public static class RegistroHistorialTipo
    {
        public const string ORDEN_COMPRA = "ORDEN_COMPRA";
    }
}

namespace Model.Entities
{
    /// <summary>
    /// The kinds of history record.
    /// </summary>
    public static class RegistroHistorialTipo
    {
        public const string ORDEN_DE_COMPRA = "ORDEN_DE_COMPRA";
    }
}

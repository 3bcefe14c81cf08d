namespace Model.Entities
{
    /// <summary>
    /// A supplier category or a product line of the suppliers in a product filter, ticked when its products are shown.
    /// </summary>
    public class ProveedorFamilia
    {
        public bool Seleccionado { get; set; } = true;
        public string Clave { get; set; }
    }
}

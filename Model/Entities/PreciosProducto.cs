namespace Model.Entities
{
    /// <summary>
    /// The sale prices of a product.
    /// </summary>
    public class PreciosProducto
    {
        public float PrecioPublico { get; set; }
    }
}

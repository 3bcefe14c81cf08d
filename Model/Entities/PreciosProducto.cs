namespace Model.Entities
{
    /// <summary>
    /// The prices of a product (SAE PRECIO_X_PROD); the public price is price list 1.
    /// </summary>
    public class PreciosProducto
    {
        public float PrecioPublico { get; set; }
    }
}

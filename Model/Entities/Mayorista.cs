namespace Model.Entities
{
    /// <summary>
    /// A wholesaler (1 is the general supplier list) and how to read its price file: the 1-based columns
    /// that hold the product key and the price.
    /// </summary>
    public class Mayorista
    {
        public int Id { get; set; }
        public string Nombre { get; set; }
        public int ColumnaClave { get; set; }
        public int ColumnaPrecio { get; set; }
    }
}

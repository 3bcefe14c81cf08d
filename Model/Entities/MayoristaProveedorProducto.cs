namespace Model.Entities
{
    /// <summary>
    /// A product of the general supplier price list.
    /// </summary>
    public class MayoristaProveedorProducto
    {
        public int MayoristaId { get; set; }
        public string CveArt { get; set; }
        public double Precio { get; set; }
    }
}

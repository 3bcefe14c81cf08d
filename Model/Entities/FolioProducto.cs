namespace Model.Entities
{
    /// <summary>The folio that groups the products registered in one save.</summary>
    public class FolioProducto
    {
        public int Folio { get; set; }
    }
}

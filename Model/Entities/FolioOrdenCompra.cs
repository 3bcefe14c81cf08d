namespace Model.Entities
{
    /// <summary>
    /// The last folio given to a phase I purchase order.
    /// </summary>
    public class FolioOrdenCompra
    {
        public int NumeroFolio { get; set; }
    }
}

namespace Model.Entities
{
    /// <summary>
    /// The last folio given to a note.
    /// </summary>
    public class FolioObservacion
    {
        public int NumeroFolio { get; set; }
    }
}

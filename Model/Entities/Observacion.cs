namespace Model.Entities
{
    /// <summary>
    /// The note of a document or of one of its lines, kept under its own folio.
    /// </summary>
    public class Observacion
    {
        public int Folio { get; set; }
        public string Content { get; set; } = "";
    }
}

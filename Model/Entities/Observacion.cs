namespace Model.Entities
{
    /// <summary>
    /// A free-text note of a document or of one of its lines.
    /// </summary>
    public class Observacion
    {
        public string Content { get; set; }
    }
}

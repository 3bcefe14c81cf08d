namespace Model.Entities
{
    /// <summary>The remarks typed in the remarks dialog before a document is saved.</summary>
    public class Observacion
    {
        public string Content { get; set; }
    }
}

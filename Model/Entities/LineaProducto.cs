namespace Model.Entities
{
    /// <summary>A product line (SAE CLIN), e.g. "S02NT": area, department, category and kind.</summary>
    public class LineaProducto
    {
        public string Linea { get; set; }
    }
}

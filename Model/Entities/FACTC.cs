namespace Model.Entities
{
    /// <summary>
    /// A quote header (SAE FACTC).
    /// </summary>
    public class FACTC : FACT
    {
        public string ESTATUS => STATUS;
    }
}

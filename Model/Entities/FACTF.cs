namespace Model.Entities
{
    /// <summary>
    /// An invoice header (SAE FACTF).
    /// </summary>
    public class FACTF : FACT
    {
    }
}

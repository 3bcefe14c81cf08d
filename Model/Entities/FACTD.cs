namespace Model.Entities
{
    /// <summary>
    /// A sales return header (SAE FACTD).
    /// </summary>
    public class FACTD : FACT
    {
    }
}

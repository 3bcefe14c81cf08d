namespace Model.Entities
{
    /// <summary>
    /// A line of SAE PAR_FACTD.
    /// </summary>
    public class PAR_FACTD : PAR_FACT
    {
    }
}

namespace Model.Entities
{
    /// <summary>
    /// A line of SAE PAR_FACTC.
    /// </summary>
    public class PAR_FACTC : PAR_FACT
    {
    }
}

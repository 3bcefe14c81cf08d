namespace Model.Entities
{
    /// <summary>
    /// A line of SAE PAR_FACTR.
    /// </summary>
    public class PAR_FACTR : PAR_FACT
    {
    }
}

namespace Model.Entities
{
    /// <summary>
    /// A line of SAE PAR_FACTF.
    /// </summary>
    public class PAR_FACTF : PAR_FACT
    {
    }
}

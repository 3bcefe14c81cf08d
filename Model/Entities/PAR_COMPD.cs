namespace Model.Entities
{
    /// <summary>A line of a SAE purchase return (PAR_COMPD).</summary>
    public class PAR_COMPD : PAR_COMPX
    {
    }
}

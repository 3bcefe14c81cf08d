namespace Model.Entities
{
    /// <summary>A line of a SAE purchase order (PAR_COMPO).</summary>
    public class PAR_COMPO : PAR_COMPX
    {
    }
}

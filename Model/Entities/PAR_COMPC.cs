namespace Model.Entities
{
    /// <summary>A line of a SAE purchase (PAR_COMPC).</summary>
    public class PAR_COMPC : PAR_COMPX
    {
    }
}

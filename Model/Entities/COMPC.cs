namespace Model.Entities
{
    /// <summary>A SAE purchase (COMPC); STATUS "C" when cancelled.</summary>
    public class COMPC : COMPX
    {
        public string STATUS { get; set; }
    }
}

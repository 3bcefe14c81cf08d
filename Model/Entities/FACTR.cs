namespace Model.Entities
{
    /// <summary>
    /// A delivery note header (SAE FACTR).
    /// </summary>
    public class FACTR : FACT
    {
        public int DAT_MOSTR { get; set; }
    }
}

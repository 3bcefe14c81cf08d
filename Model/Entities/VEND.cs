namespace Model.Entities
{
    /// <summary>
    /// A seller of SAE (VEND).
    /// </summary>
    public class VEND
    {
        public string CVE_VEND { get; set; }
        public string NOMBRE { get; set; }
    }
}

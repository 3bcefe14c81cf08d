namespace Model.Entities
{
    /// <summary>
    /// A warehouse of SAE.
    /// </summary>
    public class ALMACENES
    {
        public int CVE_ALM { get; set; }
        public string DESCR { get; set; }

        /// <summary>How a warehouse list (DialogSelectedMultialmacen) shows it.</summary>
        public override string ToString()
        {
            return CVE_ALM + " " + DESCR;
        }
    }
}

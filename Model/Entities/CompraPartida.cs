namespace Model.Entities
{
    /// <summary>
    /// A line of a SAE purchase (table PAR_COMPC).
    /// </summary>
    public class CompraPartida
    {
        public string CVE_DOC { get; set; }
        public int NUM_PAR { get; set; }
        public string CVE_ART { get; set; }
        public float CANT { get; set; }
        public float COST { get; set; }
        public float TOT_PARTIDA { get; set; }
    }
}

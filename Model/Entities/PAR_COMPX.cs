namespace Model.Entities
{
    /// <summary>
    /// The line columns shared by the SAE purchase documents (PAR_COMPC, PAR_COMPO, PAR_COMPD). PXR is the quantity
    /// still to be received; DOC_ANT and PAR_ANT the document and line it comes from. DESCR is read from INVE.
    /// </summary>
    public abstract class PAR_COMPX
    {
        public string CVE_DOC { get; set; }
        public int NUM_PAR { get; set; }
        public string CVE_ART { get; set; }
        public string DESCR { get; set; }
        public float CANT { get; set; }
        public float PXR { get; set; }
        public float COST { get; set; }
        public float DESCU { get; set; }
        public float IMPU1 { get; set; }
        public float IMPU4 { get; set; }
        public float TOT_PARTIDA { get; set; }
        public string UNI_VENTA { get; set; }
        public int NUM_ALM { get; set; }
        public int ESQUEMA { get; set; }
        public int CVE_OBS { get; set; }
        public string DOC_ANT { get; set; }
        public int PAR_ANT { get; set; }
    }
}

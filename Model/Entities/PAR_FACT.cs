namespace Model.Entities
{
    /// <summary>
    /// The line columns the four SAE sales line tables (PAR_FACTF, PAR_FACTR, PAR_FACTD, PAR_FACTC) share, with the
    /// product's description (INVE). PXS is the quantity not yet taken into a later document; DOC_ANT, PAR_ANT and
    /// TIP_ANT name the document line this one was taken from.
    /// </summary>
    public abstract class PAR_FACT
    {
        public string CVE_DOC { get; set; }
        public int NUM_PAR { get; set; }
        public string CVE_ART { get; set; }
        public string DESCR { get; set; }
        public double CANT { get; set; }
        public double PXS { get; set; }
        public double PREC { get; set; }
        public double COST { get; set; }
        public double DESC1 { get; set; }
        public double COMI { get; set; }
        public double IMPU1 { get; set; }
        public double IMPU4 { get; set; }
        public int NUM_ALM { get; set; }
        public string UNI_VENTA { get; set; }
        public string TIPO_PROD { get; set; }
        public int CVE_ESQ { get; set; }
        public string OBS { get; set; }
        public string DOC_ANT { get; set; }
        public int PAR_ANT { get; set; }
        public string TIP_ANT { get; set; }
    }
}

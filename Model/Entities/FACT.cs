using System;

namespace Model.Entities
{
    /// <summary>
    /// The header columns the four SAE sales tables (FACTF, FACTR, FACTD, FACTC) share. STATUS: A active, C cancelled.
    /// </summary>
    public abstract class FACT
    {
        public string CVE_DOC { get; set; }
        public string CVE_CLPV { get; set; }
        public string CVE_VEND { get; set; }
        public string STATUS { get; set; }
        public DateTime FECHA_DOC { get; set; }
        public double CAN_TOT { get; set; }
        public double DES_TOT { get; set; }
        public double IMP_TOT1 { get; set; }
        public double IMP_TOT4 { get; set; }
        public double IMPORTE { get; set; }
        public int NUM_ALMA { get; set; }
        public string OBS { get; set; }
    }
}

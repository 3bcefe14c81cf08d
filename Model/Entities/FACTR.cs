using System;

namespace Model.Entities
{
    /// <summary>
    /// The header of a SAE remisión (table FACTR).
    /// </summary>
    public class FACTR
    {
        public string CVE_DOC { get; set; }
        public string CVE_CLPV { get; set; }
        public string STATUS { get; set; }
        public DateTime FECHA_DOC { get; set; }
        public float CAN_TOT { get; set; }
        public float IMP_TOT4 { get; set; }
        public float IMPORTE { get; set; }
        public int DAT_MOSTR { get; set; }
        public int NUM_ALMA { get; set; }
    }
}

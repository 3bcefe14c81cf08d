/*
 * Holds the header columns shared by the purchase document types under their SAE column names.
 * Each subclass adds only its own status column, and that column's name and cancelled value differ
 * by document kind.
 */
using System;

namespace Model.Entities
{
    /// <summary>The header columns shared by the SAE purchase documents (COMPC, COMPO, COMPD).</summary>
    public abstract class COMPX
    {
        public string CVE_DOC { get; set; }
        public string CVE_CLPV { get; set; }
        public DateTime FECHA_DOC { get; set; }
        public string SU_REFER { get; set; }
        public string ENTREGA { get; set; }
        public int NUM_ALMA { get; set; }
        public int ESQUEMA { get; set; }
        public float CAN_TOT { get; set; }
        public float DES_TOT { get; set; }
        public float IMP_TOT1 { get; set; }
        public float IMP_TOT4 { get; set; }
        public float IMPORTE { get; set; }
        public int CVE_OBS { get; set; }
    }
}

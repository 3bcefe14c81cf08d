using System;
using System.Collections.Generic;

namespace Model.Entities
{
    /// <summary>
    /// A purchase recorded in SAE (table COMPC), with its lines.
    /// </summary>
    public class Compra
    {
        public string CVE_DOC { get; set; }
        public string CVE_CLPV { get; set; }
        public DateTime FECHA_DOC { get; set; }
        public float CAN_TOT { get; set; }
        public float IMP_TOT4 { get; set; }
        public float IMPORTE { get; set; }
        public List<CompraPartida> Partidas { get; set; } = new List<CompraPartida>();
    }
}

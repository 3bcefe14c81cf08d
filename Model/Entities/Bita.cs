using System;

namespace Model.Entities
{
    /// <summary>
    /// An entry of the SAE log (table BITA).
    /// </summary>
    public class Bita
    {
        public int CVE_BITA { get; set; }
        public string CVE_CLIE { get; set; }
        public string USUARIO { get; set; }
        public string ACTIVIDAD { get; set; }
        public DateTime FECHAHORA { get; set; }
        public string OBSERVACIONES { get; set; }
    }
}

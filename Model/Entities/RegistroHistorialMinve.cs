using System;

namespace Model.Entities
{
    /// <summary>
    /// The ERP's record of a SAE stock movement the program wrote.
    /// </summary>
    public class RegistroHistorialMinve
    {
        public int NUM_MOV { get; set; }
        public string CVE_ART { get; set; }
        public float CANT { get; set; }
        public string Referencia { get; set; }
        public string Usuario { get; set; }
        public DateTime Fecha { get; set; }
    }
}

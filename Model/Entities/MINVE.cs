using System;

namespace Model.Entities
{
    /// <summary>
    /// A stock movement of SAE (MINVE): SIGNO -1 takes CANT out of warehouse ALMACEN, +1 puts it in.
    /// </summary>
    public class MINVE
    {
        public string CVE_ART { get; set; }
        public int ALMACEN { get; set; }
        public int CVE_CPTO { get; set; }
        public DateTime FECHA_DOCU { get; set; }
        public string TIPO_DOC { get; set; }
        public string REFER { get; set; }
        public string CLAVE_CLPV { get; set; }
        public string VEND { get; set; }
        public double CANT { get; set; }
        public double COSTO { get; set; }
        public double PRECIO { get; set; }
        public int SIGNO { get; set; }
    }
}

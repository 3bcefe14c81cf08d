using System;

namespace Model.Entities
{
    /// <summary>
    /// A SAE stock movement (table MINVE): SIGNO -1 takes CANT units out, 1 puts them in; EXISTENCIA is the stock
    /// after it.
    /// </summary>
    public class Kardex
    {
        public int NUM_MOV { get; set; }
        public string CVE_ART { get; set; }
        public int ALMACEN { get; set; }
        public int CVE_CPTO { get; set; }
        public DateTime FECHA_DOCU { get; set; }
        public string TIPO_DOC { get; set; }
        public string REFER { get; set; }
        public string CLAVE_CLPV { get; set; }
        public string VEND { get; set; }
        public float CANT { get; set; }
        public float COSTO { get; set; }
        public float PRECIO { get; set; }
        public int SIGNO { get; set; }
        public float EXISTENCIA { get; set; }
    }
}

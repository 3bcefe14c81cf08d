namespace Model.Entities
{
    /// <summary>A report row as previewed before a bulletin (BUP) is made: its normal price and the offer price.</summary>
    public class BupVistaPrevia
    {
        public string CVE_ART { get; set; }
        public string DESCR { get; set; }
        public float Precio { get; set; }
        public float Preciaso { get; set; }

        public static BupVistaPrevia getFrom(RegistroReporteMultialmacen registro)
        {
            return new BupVistaPrevia { CVE_ART = registro.CVE_ART, DESCR = registro.DESCR, Precio = registro.Precio, Preciaso = registro.Precio };
        }
    }
}

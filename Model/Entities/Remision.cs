using System;

namespace Model.Entities
{
    /// <summary>
    /// A delivery note as the XML export lists it (SAE FACTR).
    /// </summary>
    public class Remision
    {
        public string Folio { get; set; }
        public string Cliente { get; set; }
        public string NombreCliente { get; set; }
        public DateTime FechaElaboracion { get; set; }
        public double Subtotal { get; set; }
        public double Impuestos { get; set; }
        public double Total { get; set; }
    }
}

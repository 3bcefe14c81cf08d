using System;

namespace Model.Entities
{
    /// <summary>
    /// The ERP's record of a change the program made to a product's SAE stock.
    /// </summary>
    public class RegistroHistorialInve
    {
        public string CVE_ART { get; set; }
        public float ExistenciaAnterior { get; set; }
        public float ExistenciaNueva { get; set; }
        public string Referencia { get; set; }
        public string Usuario { get; set; }
        public DateTime Fecha { get; set; }
    }
}

using System;

namespace Model.Entities
{
    /// <summary>
    /// One row of the history: a product registered, a product's price changed or a purchase order saved, under the
    /// folio of its save.
    /// </summary>
    public class RegistroHistorial
    {
        public int Folio { get; set; }
        /// <summary>A <see cref="RegistroHistorialTipo"/> name.</summary>
        public string Tipo { get; set; }
        public string Clave { get; set; }
        public string Usuario { get; set; }
        public DateTime Fecha { get; set; }
    }
}

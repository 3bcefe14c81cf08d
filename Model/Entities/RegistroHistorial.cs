using System;

namespace Model.Entities
{
    /// <summary>
    /// One line of the history log: what was done (Tipo), under which folio, by whom and when.
    /// </summary>
    public class RegistroHistorial
    {
        public int Folio { get; set; }
        public string Tipo { get; set; }
        public string Usuario { get; set; }
        public DateTime Fecha { get; set; }
    }
}

using System;

namespace Model.Entities
{
    /// <summary>One entry of the ERP's log.</summary>
    public class RegistroBitacora
    {
        public string ClavePrincipal { get; set; }
        public string Descripcion { get; set; }
        public string Usuario { get; set; }
        public DateTime Fecha { get; set; }
    }
}

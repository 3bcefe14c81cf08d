/*
 * Holds the fields a customer and a supplier share in the ERP, with defaults that give a new
 * record status A, a natural person as its type, MEXICO as its country, credit marked as not
 * authorized, and a registration date of the moment it is created.
 */
using System;

namespace Model.Entities
{
    /// <summary>
    /// What the ERP keeps of a customer and of a supplier alike: the upper-case members are the SAE CLIE/PROV
    /// columns, the lower-case ones the ERP's own. Every text starts non-null, as the forms trim them.
    /// </summary>
    public abstract class PersonaErp
    {
        /// <summary>
        /// The two values used for TIPO_PERSONA.
        /// </summary>
        public const string FISICA = "FISICA";
        public const string MORAL = "MORAL";
        /// <summary>
        /// The two values used for credito_autorizado, spelled out, unlike the N default of
        /// PersonaSae.CON_CREDITO.
        /// </summary>
        public const string CREDITO_SI = "SI";
        public const string CREDITO_NO = "NO";

        public string CLAVE { get; set; } = "";
        public string STATUS { get; set; } = "A";
        public string NOMBRE { get; set; } = "";
        public string apellido_p { get; set; } = "";
        public string apellido_m { get; set; } = "";
        public string NOMBRESAE { get; set; } = "";
        public string razon_social { get; set; } = "";
        public string contacto { get; set; } = "";
        public string RFC { get; set; } = "";
        public string CURP { get; set; } = "";
        public string ife { get; set; } = "";
        /// <summary>
        /// New records default to a natural person.
        /// </summary>
        public string TIPO_PERSONA { get; set; } = FISICA;
        public string CALLE { get; set; } = "";
        public string NUMINT { get; set; } = "";
        public string NUMEXT { get; set; } = "";
        public string CRUZAMIENTOS { get; set; } = "";
        public string CRUZAMIENTOS2 { get; set; } = "";
        public string COLONIA { get; set; } = "";
        public string CODIGO { get; set; } = "";
        public string LOCALIDAD { get; set; } = "";
        public string MUNICIPIO { get; set; } = "";
        public string ESTADO { get; set; } = "";
        /// <summary>
        /// The only address field with a non-empty default.
        /// </summary>
        public string PAIS { get; set; } = "MEXICO";
        public string telefono_casa { get; set; } = "";
        public string telefono_cel { get; set; } = "";
        public string telefono_contacto { get; set; } = "";
        public string telefono_trabajo { get; set; } = "";
        public string EMAILPRED { get; set; } = "";
        public string CLASIFIC { get; set; } = "";
        public string CVE_ZONA { get; set; } = "";
        public string CUENTA_CONTABLE { get; set; } = "";
        public string tipo_actividad { get; set; } = "";
        public string credito_autorizado { get; set; } = CREDITO_NO;
        /// <summary>
        /// Credit limit and credit days both start at 0.
        /// </summary>
        public double LIMCRED { get; set; }
        public int DIASCRED { get; set; }
        /// <summary>
        /// Taken from the local clock when the object is constructed.
        /// </summary>
        public DateTime fecha_alta { get; set; } = DateTime.Now;
    }
}

using System.Linq;

namespace Model.Entities
{
    /// <summary>
    /// A user of the program. Modulos holds the ids of the modules the user may open, separated by commas.
    /// </summary>
    public class Usuario
    {
        public const string ACTIVO = "ACTIVO";
        public const string SUSPENDIDO = "SUSPENDIDO";

        public int Id { get; set; }
        public string Name { get; set; } = "";
        public string Password { get; set; } = "";
        public string Nombre { get; set; } = "";
        public string ApellidoPaterno { get; set; } = "";
        public string ApellidoMaterno { get; set; } = "";
        public string Puesto { get; set; } = "";
        public string Modulos { get; set; } = "";
        public string Estatus { get; set; } = ACTIVO;

        public bool HasPermission(int modulo)
        {
            return modulo > 0 && (Modulos ?? "").Split(',').Any(m => m.Trim() == modulo.ToString());
        }
    }
}

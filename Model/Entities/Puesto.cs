namespace Model.Entities
{
    /// <summary>
    /// A job position. A position whose name holds a dashboard's name (Cedis, Sucursal, Consolidado) proposes that
    /// dashboard's modules.
    /// </summary>
    public class Puesto
    {
        public int Id { get; set; }
        public string Nombre { get; set; }
    }
}

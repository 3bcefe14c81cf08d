namespace Model.Entities
{
    /// <summary>
    /// What was bought of one department (product line) in a date range.
    /// </summary>
    public class ComprasPorDepartamento
    {
        public string Departamento { get; set; }
        public int Compras { get; set; }
        public float Cantidad { get; set; }
        public float Importe { get; set; }
    }
}

namespace Model.Entities
{
    /// <summary>
    /// The RVU of one department (product line).
    /// </summary>
    public class RvuDepartamento
    {
        public string Departamento { get; set; }
        public Minve Minve { get; set; }
    }
}

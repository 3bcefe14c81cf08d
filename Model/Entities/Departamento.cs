namespace Model.Entities
{
    /// <summary>
    /// A department: a product line of the SAE inventory.
    /// </summary>
    public class Departamento
    {
        public string NumeroDepartamento { get; set; }

        public override string ToString()
        {
            return NumeroDepartamento;
        }
    }
}

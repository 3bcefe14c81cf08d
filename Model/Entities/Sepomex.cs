namespace Model.Entities
{
    /// <summary>
    /// A row of the SEPOMEX postal-code catalogue: a neighbourhood (colonia) with its postal code, city,
    /// municipality and state.
    /// </summary>
    public class Sepomex
    {
        public string Estado { get; set; }
        public string Municipio { get; set; }
        public string Ciudad { get; set; }
        public string Colonia { get; set; }
        public string CodigoPostal { get; set; }
    }
}

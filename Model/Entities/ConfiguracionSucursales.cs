namespace Model.Entities
{
    /// <summary>
    /// The branches' database and the branch numbers, separated by commas.
    /// </summary>
    public class ConfiguracionSucursales : ConexionBD
    {
        public string Numeros { get; set; }
    }
}

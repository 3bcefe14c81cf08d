namespace Model.Entities
{
    /// <summary>
    /// The company's data kept in the ERP (part of <see cref="Configuracion"/>).
    /// </summary>
    public class DatosEmpresa
    {
        public string RutaLogoEmpresa { get; set; }
    }
}

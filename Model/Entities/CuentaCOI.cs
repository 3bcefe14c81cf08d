namespace Model.Entities
{
    /// <summary>
    /// An account of the COI accounting catalogue; Tipo "D" is a detail account, the only kind a customer or
    /// supplier may be linked to.
    /// </summary>
    public class CuentaCOI
    {
        public string Num_cta { get; set; }
        public string Nombre { get; set; }
        public string Tipo { get; set; }
    }
}

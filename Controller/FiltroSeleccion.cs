namespace Controller
{
    /// <summary>A value of the product finder's filter that the user ticks or unticks.</summary>
    public class FiltroSeleccion
    {
        public bool Seleccionado { get; set; } = true;
        public string Clave { get; set; }
    }
}

namespace Model.Entities
{
    /// <summary>
    /// A product as the registration form edits it, in the four sections of its tabs.
    /// </summary>
    public class Producto
    {
        public DatosGenerales DatosGenerales { get; set; }
        public PreciosYControl PreciosYControl { get; set; }
        public RegistroYAcumulados RegistroYAcumulados { get; set; }
        public DatosAdicionales DatosAdicionales { get; set; }
        public bool IsEnabled { get; set; }

        /// <summary>A copy whose sections are copies too, so editing the copy leaves this product as it is.</summary>
        public Producto clone()
        {
            Producto copia = (Producto)MemberwiseClone();
            copia.DatosGenerales = DatosGenerales.clone();
            copia.PreciosYControl = PreciosYControl.clone();
            copia.RegistroYAcumulados = new RegistroYAcumulados();
            copia.DatosAdicionales = new DatosAdicionales();
            return copia;
        }
    }
}

using Model.Entities;

namespace Controller.FaseII
{
    /// <summary>
    /// Quotes (SAE FACTC): they move neither stock nor balance.
    /// </summary>
    public class CotizacionController : DocumentoFacturaController<AltaCotizacionSae, FACTC, PAR_FACTC>
    {
        private static CotizacionController instance;

        private CotizacionController() : base("C", "COTIZACIÓN", 0, 0, 0) { }

        public static CotizacionController getInstance()
        {
            return instance ?? (instance = new CotizacionController());
        }
    }
}

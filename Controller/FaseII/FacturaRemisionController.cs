using Model.Entities;

namespace Controller.FaseII
{
    /// <summary>
    /// Delivery notes (SAE FACTR): they take the stock out (concept 51, sale); the balance moves when they are invoiced.
    /// </summary>
    public class FacturaRemisionController : DocumentoFacturaController<AltaFacturaRemisionSae, FACTR, PAR_FACTR>
    {
        private static FacturaRemisionController instance;

        private FacturaRemisionController() : base("R", "REMISIÓN", -1, 0, 51) { }

        public static FacturaRemisionController getInstance()
        {
            return instance ?? (instance = new FacturaRemisionController());
        }
    }
}

using Model.Entities;

namespace Controller.FaseII
{
    /// <summary>
    /// Invoices (SAE FACTF): they take the stock out (concept 51, sale) and add to the client's balance.
    /// </summary>
    public class FacturaController : DocumentoFacturaController<AltaFacturaSae, FACTF, PAR_FACTF>
    {
        private static FacturaController instance;

        private FacturaController() : base("F", "FACTURA", -1, 1, 51) { }

        public static FacturaController getInstance()
        {
            return instance ?? (instance = new FacturaController());
        }
    }
}

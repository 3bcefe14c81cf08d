using Model.Entities;

namespace Controller.FaseII
{
    /// <summary>
    /// Sales returns (SAE FACTD): they put the stock back (concept 2, sale return) and take from the client's balance.
    /// </summary>
    public class FacturaDevolucionController : DocumentoFacturaController<AltaFacturaDevolucionSae, FACTD, PAR_FACTD>
    {
        private static FacturaDevolucionController instance;

        private FacturaDevolucionController() : base("D", "DEVOLUCIÓN", 1, -1, 2) { }

        public static FacturaDevolucionController getInstance()
        {
            return instance ?? (instance = new FacturaDevolucionController());
        }
    }
}

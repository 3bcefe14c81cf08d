using Model.Entities;

namespace Controller.FaseII
{
    /// <summary>The SAE purchase returns (COMPD): saving one takes its products out of stock.</summary>
    public class ComprasDevolucionesController : DocumentoCompraSaeController<AltaCompraDevolucionSae, COMPD, PAR_COMPD>
    {
        private static readonly ComprasDevolucionesController instance = new ComprasDevolucionesController();

        private ComprasDevolucionesController() : base("d", "Devolución de compra", -1) { }

        public static ComprasDevolucionesController getInstance() => instance;
    }
}

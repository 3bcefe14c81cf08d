using Model.Entities;

namespace Controller.FaseII
{
    /// <summary>The SAE purchases (COMPC): saving one brings its products into stock.</summary>
    public class ComprasController : DocumentoCompraSaeController<AltaCompraSae, COMPC, PAR_COMPC>
    {
        private static readonly ComprasController instance = new ComprasController();

        private ComprasController() : base("c", "Compra", 1) { }

        public static ComprasController getInstance() => instance;
    }
}

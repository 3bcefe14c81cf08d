/*
 * Binds the shared catalogue logic to the customer tables: reads build repositories with no
 * connection, and writes in the base get them on its transaction. Credit moves between the ERP's
 * flag and SAE's CON_CREDITO as S or N, in both directions.
 */
using Model.Concrete;
using Model.ConcreteSae7;
using Model.Entities;
using System.Collections.Generic;

namespace Controller
{
    /// <summary>
    /// The customer catalogue: the ERP's customers (clienteerp) and SAE's (CLIE). One instance serves every screen.
    /// </summary>
    public class ClienteSaeController : CatalogoSaeController<ClienteErp, ClienteSae>
    {
        private static readonly ClienteSaeController instance = new ClienteSaeController();

        private ClienteSaeController() : base(cn => new SqlClienteErpRepository(cn), cn => new SqlCLIERepository(cn)) { }

        public static ClienteSaeController getInstance()
        {
            return instance;
        }

        public override bool IsAutomatico
        {
            // Read from the configuration on each access, so a change there applies to the next
            // call.
            get { return new SqlConfiguracionRepository().get().ConfiguracionProvClie.ClienteAutomatico; }
        }

        public IEnumerable<ClienteErp> getClientesErp()
        {
            return getErp();
        }

        public IEnumerable<ClienteSae> getClientesSae()
        {
            return getSae();
        }

        public bool importarCliente(ClienteSae cliente)
        {
            return importar(cliente);
        }

        /// <summary>The key of the head office with this RFC, "" when there is none.</summary>
        public string getMatriz(string rfc)
        {
            return new SqlClienteErpRepository(null).getMatriz(rfc);
        }

        protected override ClienteSae aSae(ClienteErp cliente)
        {
            ClienteSae registro = base.aSae(cliente);
            // Inverse of the mapping in importar: CREDITO_SI becomes S, any other value N.
            registro.CON_CREDITO = cliente.credito_autorizado == ClienteErp.CREDITO_SI ? "S" : "N";
            return registro;
        }
    }
}

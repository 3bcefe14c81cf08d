using Model.Concrete;
using Model.ConcreteSae7;
using Model.Entities;

namespace Controller.FaseII
{
    /// <summary>
    /// Looks up the seller and the client of a sales document picked in the dashboard's lists.
    /// </summary>
    public class DashboardFacturacionController
    {
        private static DashboardFacturacionController instance;

        public static DashboardFacturacionController getInstance()
        {
            return instance ?? (instance = new DashboardFacturacionController());
        }

        public VEND getVendedor(string cveVend)
        {
            return new SqlVENDRepository().get(cveVend);
        }

        public ClienteSae getCliente(string cveClpv)
        {
            return new SqlClienteSaeRepository().get(cveClpv);
        }
    }
}

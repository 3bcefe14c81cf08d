using Fenix.Model.Entities;
using Fenix.Model.Helpers;

namespace Sylania.ViewModel
{
    /// <summary>
    /// Holds no data or behavior.
    /// </summary>
    public class VMProductoFacturaDevolucionSae
    {
        public VMProductoFacturaDevolucionSae()
        {

        }
    }
}


/*
 * Declares a view-model class whose only member is an empty constructor.
 */
namespace Sylania.ViewModel
{
    public class VMProductoFacturaSae
    {
        public VMProductoFacturaSae()
        {

        }
    }
}

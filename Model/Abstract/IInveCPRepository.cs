using Model.Entities;

namespace Model.Abstract
{
    public interface IInveCPRepository
    {
        /// <summary>Gives the product in the inventory the values and public price of the change; false when it is not there.</summary>
        bool update(ProductoCambioPrecio cambio);
    }
}

/*
 * Contract with a single read-write boolean property, CanClose.
 */
namespace Sylania.ViewModel
{
    public interface ILogin 
    {
        bool CanClose { get; set; }
    }
}

/*
 * A static Usuario shared by the whole process, null until something assigns it.
 */
using Model.Entities;

namespace Sylania.ViewModel
{
    public class SingletonSession
    {
        #region Miembros

        public static Usuario Usuario { get; set; }

        #endregion
    }
}

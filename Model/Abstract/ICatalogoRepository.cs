using System.Collections.Generic;

namespace Model.Abstract
{
    public interface ICatalogoRepository<T>
    {
        IEnumerable<T> getAll();
        IEnumerable<T> filter(string texto);
        /// <summary>The row of that key, or null.</summary>
        T getBy(string clave);
        bool exist(string clave);
    }
}

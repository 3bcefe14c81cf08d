using Model.Entities;
using System.Collections.Generic;

namespace Model.Abstract
{
    public interface IEsquemaRepository
    {
        IEnumerable<Esquema> getAll();
        IEnumerable<Esquema> filter(string texto);
        bool exist(string clave);
    }
}

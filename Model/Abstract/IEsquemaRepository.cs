using Model.Entities;
using System.Collections.Generic;

namespace Model.Abstract
{
    public interface IEsquemaRepository
    {
        List<Esquema> getAll();
        Esquema getBy(int clave);
    }
}

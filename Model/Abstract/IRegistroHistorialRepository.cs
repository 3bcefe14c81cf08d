/*
 * Stores history records and reads them back, filtered by one RegistroHistorialTipo.
 */
using Model.Entities;
using System.Collections.Generic;

namespace Model.Abstract
{
    public interface IRegistroHistorialRepository
    {
        void insert(RegistroHistorial registro);
        IEnumerable<RegistroHistorial> getBy(RegistroHistorialTipo tipo);
    }
}

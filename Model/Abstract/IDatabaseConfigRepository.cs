/*
 * Reads and rewrites a whole Configuracion; update reports success as a bool.
 */
using Model.Entities;

namespace Model.Abstract
{
    public interface IDatabaseConfigRepository
    {
        Configuracion get();
        bool update(Configuracion configuracion);
    }
}

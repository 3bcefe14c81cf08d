using Model.Entities;

namespace Model.Abstract
{
    /// <summary>The part of the configuration kept in the ERP database.</summary>
    public interface IConfiguracionRepository
    {
        /// <summary>A configuration holding the sections kept in the database (the connections stay empty).</summary>
        Configuracion get();
        bool update(Configuracion configuracion);
    }
}

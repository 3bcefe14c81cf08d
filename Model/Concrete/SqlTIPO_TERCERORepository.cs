/*
 * Lists the DIOT third-party types from the ERP database.
 */
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// The DIOT third-party types (table tipo_tercero).
    /// </summary>
    public class SqlTIPO_TERCERORepository : SqlRepository
    {
        public SqlTIPO_TERCERORepository() : base(null, c => c.ERP) { }

        public List<TIPO_TERCERO> getAll()
        {
            // Returns every type, ordered by its TIPO code.
            return query<TIPO_TERCERO>("SELECT TIPO, DESCRIPCION FROM tipo_tercero ORDER BY TIPO");
        }
    }
}

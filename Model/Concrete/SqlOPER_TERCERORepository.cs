using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// The DIOT operation types of each third-party type (table oper_tercero).
    /// </summary>
    public class SqlOPER_TERCERORepository : SqlRepository
    {
        public SqlOPER_TERCERORepository() : base(null, c => c.ERP) { }

        public List<OPER_TERCERO> getBy(int tipoTercero)
        {
            return query<OPER_TERCERO>("SELECT TIPO, TIP_TERCERO, DESCRIPCION FROM oper_tercero WHERE TIP_TERCERO = @p0 ORDER BY TIPO", tipoTercero);
        }
    }
}

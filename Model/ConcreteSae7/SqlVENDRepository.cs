/*
 * Reads SAE sellers: all of them, those matching a text, or one by key.
 */
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.ConcreteSae7
{
    /// <summary>
    /// The sellers of SAE (VEND).
    /// </summary>
    public class SqlVENDRepository : SqlRepository
    {
        public SqlVENDRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public List<VEND> getAll()
        {
            return query<VEND>("SELECT CVE_VEND, NOMBRE FROM VEND ORDER BY CVE_VEND");
        }

        public List<VEND> filter(string texto)
        {
            // The text is wrapped in % and matched with ILIKE, so "ana" finds any key or name
            // containing it in any case; a null text becomes "%%" and matches every row.
            return query<VEND>("SELECT CVE_VEND, NOMBRE FROM VEND WHERE CVE_VEND ILIKE @p0 OR NOMBRE ILIKE @p0 ORDER BY CVE_VEND", "%" + texto + "%");
        }

        public VEND get(string clave)
        {
            // An exact key match; no pattern is applied here.
            return first<VEND>("SELECT CVE_VEND, NOMBRE FROM VEND WHERE CVE_VEND = @p0", clave);
        }
    }
}

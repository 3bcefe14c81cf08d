/*
 * Reads the Arsis point of sale's pending product changes from a given day onward, in queue order.
 */
using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>The Arsis point of sale's queue of product changes.</summary>
    public class SqlTEMP_PROD_CHANGESRepository : SqlRepository
    {
        public SqlTEMP_PROD_CHANGESRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ARSIS) { }

        public IEnumerable<TEMP_PROD_CHANGES> getDesde(DateTime desde)
        {
            // desde.Date drops the time, so 14:30 on a day still returns every change created
            // since that day's midnight.
            return query<TEMP_PROD_CHANGES>("SELECT ID, CODE, TYPE, DESCRIPTION, PRICE, CREATEDATE FROM TEMP_PROD_CHANGES " +
                                            "WHERE CREATEDATE >= @p0 ORDER BY ID", desde.Date);
        }
    }
}

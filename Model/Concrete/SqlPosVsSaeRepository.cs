/*
 * Reads every Arsis ticket line of one calendar day, each with its ticket and product. Beside each
 * line it sets the SAE stock, costs, tax scheme and price 1 of the product whose key equals the
 * product's bar code, in ticket date order.
 */
using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// The Arsis point-of-sale ticket lines beside the SAE products they sold (PRODUCTS.BarCode = INVE.CVE_ART).
    /// </summary>
    public class SqlPosVsSaeRepository : SqlRepository
    {
        public SqlPosVsSaeRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ARSIS) { }

        /// <summary>The lines of the tickets of one day.</summary>
        public IEnumerable<PosVsSae> getRegistros(DateTime dia)
        {
            // The range starts at midnight of dia and runs up to, not including, the next
            // midnight, so the time part of dia is dropped: a day d at 15:30 reads tickets from d
            // 00:00 up to d+1 00:00. The LEFT JOINs keep lines whose bar code has no SAE product
            // or no price 1.
            return query<PosVsSae>("SELECT D.ID, D.IDT, T.TicketID, T.TicketDate, T.CreateDate, P.ProductID, P.ProductName, P.BarCode, " +
                                   "D.Price, D.DiscountPrice, D.TaxID, D.Unit, I.EXIST, I.ULT_COSTO, I.COSTO_PROM, " +
                                   "I.CVE_ESQIMPU AS cveesqimp, X.PRECIO AS precio1 " +
                                   "FROM TICKETS T JOIN TICKETITEMS D ON D.IDT = T.ID JOIN PRODUCTS P ON P.ProductID = D.ProductID " +
                                   "LEFT JOIN INVE I ON I.CVE_ART = P.BarCode " +
                                   "LEFT JOIN PRECIO_X_PROD X ON X.CVE_ART = P.BarCode AND X.CVE_PRECIO = 1 " +
                                   "WHERE T.TicketDate >= @p0 AND T.TicketDate < @p1 ORDER BY T.TicketDate, D.ID",
                                   dia.Date, dia.Date.AddDays(1));
        }
    }
}

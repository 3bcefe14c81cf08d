using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// The delivery notes of SAE (FACTR): the active ones as the XML export lists them, and those Arsis posts.
    /// </summary>
    public class SqlRemisionRepository : SqlRepository
    {
        private const string REMISION = "SELECT r.CVE_DOC AS Folio, r.CVE_CLPV AS Cliente, c.NOMBRE AS NombreCliente, r.FECHA_DOC AS FechaElaboracion, " +
            "r.CAN_TOT - r.DES_TOT AS Subtotal, r.IMP_TOT1 + r.IMP_TOT4 AS Impuestos, r.IMPORTE AS Total " +
            "FROM FACTR r LEFT JOIN CLIE c ON c.CLAVE = r.CVE_CLPV WHERE r.STATUS = 'A' ";

        public SqlRemisionRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public List<Remision> getAll()
        {
            return query<Remision>(REMISION + "ORDER BY r.FECHA_DOC DESC");
        }

        /// <summary>Those made from the day <paramref name="desde"/> to the day <paramref name="hasta"/>, both whole.</summary>
        public List<Remision> getByFilter(DateTime desde, DateTime hasta)
        {
            return query<Remision>(REMISION + "AND r.FECHA_DOC >= @p0 AND r.FECHA_DOC < @p1 ORDER BY r.FECHA_DOC", desde.Date, hasta.Date.AddDays(1));
        }

        public void insert(FACTR remision)
        {
            execute("INSERT INTO FACTR (CVE_DOC, CVE_CLPV, STATUS, FECHA_DOC, CAN_TOT, IMP_TOT4, IMPORTE, DAT_MOSTR, NUM_ALMA, DES_TOT, IMP_TOT1) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)",
                    remision.CVE_DOC, remision.CVE_CLPV, remision.STATUS, remision.FECHA_DOC, remision.CAN_TOT, remision.IMP_TOT4,
                    remision.IMPORTE, remision.DAT_MOSTR, remision.NUM_ALMA, remision.DES_TOT, remision.IMP_TOT1);
        }
    }
}

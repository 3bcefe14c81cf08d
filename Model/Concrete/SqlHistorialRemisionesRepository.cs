/*
 * Lets callers check whether a day already has a remisión record, and add a record with the
 * remisión key, the user and the time of registration.
 */
using Model.Shared;
using System;

namespace Model.Concrete
{
    /// <summary>
    /// The ERP's record of the remisiones generated from each day's Arsis sales.
    /// </summary>
    public class SqlHistorialRemisionesRepository : SqlRepository
    {
        public SqlHistorialRemisionesRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        /// <summary>
        /// Both methods store and compare only the date part, so any time of day on the same date
        /// matches the same record.
        /// </summary>
        public bool exist(DateTime dia)
        {
            return (long)scalar("SELECT COUNT(*) FROM historialremisiones WHERE Fecha = @p0", dia.Date) > 0;
        }

        public void insert(DateTime dia, string cveDoc, string usuario)
        {
            execute("INSERT INTO historialremisiones (Fecha, CVE_DOC, Usuario, FechaRegistro) VALUES (@p0, @p1, @p2, @p3)",
                    dia.Date, cveDoc, usuario, DateTime.Now);
        }
    }
}

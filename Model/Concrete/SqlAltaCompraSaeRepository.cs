/*
 * Reads a supplier's SAE purchases as AltaCompraSae objects. Headers come from the generic
 * purchase repository base, configured here for COMPC and PAR_COMPC. Each header is copied into a
 * new object, and its lines are then fetched and converted one by one.
 */
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;
using System.Linq;

namespace Model.Concrete
{
    /// <summary>The SAE purchases (COMPC, PAR_COMPC).</summary>
    public class SqlAltaCompraSaeRepository : SqlDocumentoCompraSaeRepository<COMPC, PAR_COMPC>
    {
        /// <summary>
        /// The letter "c" is passed to the base together with the connection.
        /// </summary>
        public SqlAltaCompraSaeRepository(ISqlConnectionDB connection = null) : base(connection, "c") { }

        /// <summary>The purchases of a supplier that are not cancelled, with their lines.</summary>
        public List<AltaCompraSae> getDocumentosPorProveedor(string clave)
        {
            return getByProveedor(clave).Select(encabezado =>
            {
                var compra = new AltaCompraSae();
                // The header is copied first, so the object is filled before its lines are added.
                compra.copyFrom(encabezado, null);
                // Runs one query per purchase to fetch its lines, so a supplier with n purchases
                // costs n extra queries.
                foreach (PAR_COMPC partida in getPartidas(encabezado.CVE_DOC))
                    compra.Partidas.Add(AltaCompraSae_Partida.FromPartidaCOMPC(partida));
                return compra;
            }).ToList();
        }
    }
}

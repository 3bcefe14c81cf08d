/*
 * Serves SEPOMEX postal data as a cascade of lists, each level filtered by the values chosen above
 * it. Every query uses DISTINCT because many rows share the same state, municipality, city or
 * neighbourhood, and each list comes back sorted by the level it lists. Every returned row also
 * carries the higher levels it was filtered by.
 */
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// The SEPOMEX postal codes (table sepomex), one level at a time: state, municipality, city, neighbourhood
    /// and postal code, each narrowed by the levels chosen above it.
    /// </summary>
    public class SqlSepomexRepository : SqlRepository
    {
        /// <summary>
        /// Always passes a null connection and reads the ERP section of the settings.
        /// </summary>
        public SqlSepomexRepository() : base(null, c => c.ERP) { }

        public List<Sepomex> getEstados()
        {
            return query<Sepomex>("SELECT DISTINCT Estado FROM sepomex ORDER BY Estado");
        }

        public List<Sepomex> getMunicipios(string estado)
        {
            // With DISTINCT, many rows of one municipality reduce to one entry per state and
            // municipality pair.
            return query<Sepomex>("SELECT DISTINCT Estado, Municipio FROM sepomex WHERE Estado = @p0 ORDER BY Municipio", estado);
        }

        public List<Sepomex> getCiudades(string estado, string municipio)
        {
            return query<Sepomex>("SELECT DISTINCT Estado, Municipio, Ciudad FROM sepomex WHERE Estado = @p0 AND Municipio = @p1 ORDER BY Ciudad",
                                  estado, municipio);
        }

        public List<Sepomex> getColonias(string estado, string municipio, string ciudad)
        {
            return query<Sepomex>("SELECT DISTINCT Estado, Municipio, Ciudad, Colonia FROM sepomex " +
                                  "WHERE Estado = @p0 AND Municipio = @p1 AND Ciudad = @p2 ORDER BY Colonia", estado, municipio, ciudad);
        }

        /// <summary>
        /// Filters by state, municipality and neighbourhood but not by city, so a neighbourhood
        /// name shared by two cities of one municipality brings the postal codes of both.
        /// </summary>
        public List<Sepomex> getCodigosPostales(string estado, string municipio, string colonia)
        {
            return query<Sepomex>("SELECT DISTINCT Estado, Municipio, Colonia, CodigoPostal FROM sepomex " +
                                  "WHERE Estado = @p0 AND Municipio = @p1 AND Colonia = @p2 ORDER BY CodigoPostal", estado, municipio, colonia);
        }
    }
}

/*
 * Serves the postal-code lookups in steps: states, then municipalities of a state, cities of a
 * municipality, neighbourhoods of a city, and postal codes. Each method passes its arguments
 * straight to the repository and returns what it gives. Each step takes the values chosen in the
 * steps before it.
 */
using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;

namespace Controller
{
    /// <summary>
    /// The postal-code cascade: state, then municipality, city, neighbourhood and postal code.
    /// </summary>
    public class SepomexController
    {
        private readonly SqlSepomexRepository repository;

        public SepomexController(SqlSepomexRepository repository)
        {
            this.repository = repository;
        }

        public IEnumerable<Sepomex> getEstados()
        {
            return repository.getEstados();
        }

        public IEnumerable<Sepomex> getMunicipios(string estado)
        {
            return repository.getMunicipios(estado);
        }

        public IEnumerable<Sepomex> getCiudades(string estado, string municipio)
        {
            return repository.getCiudades(estado, municipio);
        }

        public IEnumerable<Sepomex> getColonias(string estado, string municipio, string ciudad)
        {
            return repository.getColonias(estado, municipio, ciudad);
        }

        /// <summary>
        /// Postal codes are narrowed by state, municipality and neighbourhood; the city is not
        /// passed.
        /// </summary>
        public IEnumerable<Sepomex> getCodigosPostales(string estado, string municipio, string colonia)
        {
            return repository.getCodigosPostales(estado, municipio, colonia);
        }
    }
}

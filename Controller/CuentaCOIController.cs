/*
 * Passes a search text unchanged to the Firebird account repository and returns its matches.
 */
using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;

namespace Controller
{
    /// <summary>
    /// Finds accounts of the COI accounting catalogue.
    /// </summary>
    public class CuentaCOIController
    {
        private readonly FireBirdCuentaCOIRepository repository;

        public CuentaCOIController(FireBirdCuentaCOIRepository repository)
        {
            this.repository = repository;
        }

        public IEnumerable<CuentaCOI> getCuentas(string query)
        {
            // What counts as a match, including for an empty query, is decided by the repository's
            // search.
            return repository.search(query);
        }
    }
}

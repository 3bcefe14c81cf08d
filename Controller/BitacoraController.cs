/*
 * Passes the log's entries straight from the repository to the caller, with no filtering or
 * ordering of its own.
 */
using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;

namespace Controller
{
    public class BitacoraController
    {
        private readonly SqlBitacoraRepository repository;

        public BitacoraController(SqlBitacoraRepository repository)
        {
            this.repository = repository;
        }

        /// <summary>Every entry of the log, newest first.</summary>
        public IEnumerable<RegistroBitacora> getRegistros()
        {
            return repository.getRegistros();
        }
    }
}

/*
 * Hands each lookup to one of the repositories given to the constructor. A supplier key is checked
 * and loaded through the supplier repository, and the same key fetches that supplier's purchases
 * through the purchase repository.
 */
using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;

namespace Controller.FaseII
{
    /// <summary>Linking a purchase return to purchases: the purchases of a supplier with their lines.</summary>
    public class EnlaceDocumentosDevolucionController
    {
        private readonly SqlProveedorRepository proveedorRepository;
        private readonly SqlAltaCompraSaeRepository compraRepository;

        public EnlaceDocumentosDevolucionController(SqlProveedorRepository proveedorRepository, SqlAltaCompraSaeRepository compraRepository)
        {
            this.proveedorRepository = proveedorRepository;
            this.compraRepository = compraRepository;
        }

        public bool existProveedor(string clave) => proveedorRepository.exist(clave);

        public Proveedor getProveedor(string clave) => proveedorRepository.getBy(clave);

        /// <summary>
        /// Comes back as an IEnumerable, so a caller that needs a count or indexing has to
        /// materialize it itself.
        /// </summary>
        public IEnumerable<AltaCompraSae> getDocumentosPorProveedor(string clave) => compraRepository.getDocumentosPorProveedor(clave);
    }
}

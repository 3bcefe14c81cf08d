/*
 * Passes each lookup straight to one of the two repositories handed to the constructor. A supplier
 * key is checked and loaded through the supplier repository, and the same key gives that
 * supplier's purchase orders. An order's folio gives that order's lines. Nothing is cached or
 * validated here, so results and errors are whatever the repositories return or throw.
 */
using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;

namespace Controller.FaseII
{
    /// <summary>Linking a purchase to purchase orders: the open orders of a supplier and their lines still to be received.</summary>
    public class EnlaceDocumentosCompraController
    {
        private readonly SqlProveedorRepository proveedorRepository;
        private readonly SqlOrdenCompraRepository ordenRepository;

        public EnlaceDocumentosCompraController(SqlProveedorRepository proveedorRepository, SqlOrdenCompraRepository ordenRepository)
        {
            this.proveedorRepository = proveedorRepository;
            this.ordenRepository = ordenRepository;
        }

        public bool existProveedor(string clave) => proveedorRepository.exist(clave);

        public Proveedor getProveedor(string clave) => proveedorRepository.getBy(clave);

        public List<OrdenCompra> getDocumentosPorProveedor(string clave) => ordenRepository.getDocumentosPorProveedor(clave);

        public List<ProductoOrdenCompra> getProductosBy(string folio) => ordenRepository.getProductosBy(folio);
    }
}

/*
 * Supplier-category catalog over the ERP table categoriaproveedor. Its select and the column names
 * clave and descripcion are passed to SqlCatalogoRepository.
 */
using Model.Abstract;
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    public class SqlCategoriaProveedorRepository : SqlCatalogoRepository<CategoriaProveedor>, ICategoriaProveedorRepository
    {
        public SqlCategoriaProveedorRepository(ISqlConnectionDB connection = null)
            : base(connection, c => c.ERP, "SELECT clave, descripcion FROM categoriaproveedor", "clave", "descripcion") { }
    }
}

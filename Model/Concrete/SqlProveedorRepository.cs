/*
 * Exposes SAE's supplier catalogue through the catalogue base, passing it the PROV select and the
 * CLAVE and NOMBRE columns.
 */
using Model.Abstract;
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    public class SqlProveedorRepository : SqlCatalogoRepository<Proveedor>, IProveedorRepository
    {
        public SqlProveedorRepository(ISqlConnectionDB connection = null)
            : base(connection, c => c.SAE, "SELECT CLAVE, NOMBRE, CALLE, LOCALIDAD, STATUS FROM PROV", "CLAVE", "NOMBRE") { }
    }
}

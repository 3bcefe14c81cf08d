using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>The suppliers (SAE PROV).</summary>
    public class SqlProveedorRepository : SqlRepository
    {
        private const string SELECT = "SELECT clave, nombre, calle, localidad, status FROM PROV";

        public SqlProveedorRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public bool exist(string clave)
        {
            return scalar("SELECT 1 FROM PROV WHERE clave = @p0", clave) != null;
        }

        public Proveedor getBy(string clave)
        {
            return first<Proveedor>(SELECT + " WHERE clave = @p0", clave);
        }

        public List<Proveedor> getAll()
        {
            return query<Proveedor>(SELECT + " ORDER BY clave");
        }

        /// <summary>The suppliers whose key or name contains the text.</summary>
        public List<Proveedor> filter(string texto)
        {
            return query<Proveedor>(SELECT + " WHERE clave ILIKE @p0 OR nombre ILIKE @p0 ORDER BY clave", "%" + texto + "%");
        }
    }
}

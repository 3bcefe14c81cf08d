using Model.Abstract;
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>The SAE tax schemes (table IMPU).</summary>
    public class SqlEsquemaRepository : SqlRepository, IEsquemaRepository
    {
        public SqlEsquemaRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public IEnumerable<Esquema> getAll()
        {
            return query<Esquema>("SELECT * FROM impu ORDER BY clave");
        }

        public IEnumerable<Esquema> filter(string texto)
        {
            return query<Esquema>("SELECT * FROM impu WHERE clave ILIKE @p0 OR descripcion ILIKE @p0 ORDER BY clave", "%" + texto + "%");
        }

        public bool exist(string clave)
        {
            return scalar("SELECT 1 FROM impu WHERE clave = @p0", clave) != null;
        }
    }
}

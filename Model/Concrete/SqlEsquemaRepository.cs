using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// The SAE tax schemes (IMPU).
    /// </summary>
    public class SqlEsquemaRepository : SqlRepository
    {
        public SqlEsquemaRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public IEnumerable<Esquema> getEsquemas()
        {
            return query<Esquema>("SELECT Clave, Descripcion, Iva, Ieps FROM IMPU ORDER BY Clave");
        }
    }
}

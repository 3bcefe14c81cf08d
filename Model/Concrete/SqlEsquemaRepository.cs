using Model.Abstract;
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    public class SqlEsquemaRepository : SqlRepository, IEsquemaRepository
    {
        public SqlEsquemaRepository() : base(null, c => c.SAE) { }

        public List<Esquema> getAll()
        {
            return query<Esquema>("SELECT clave, descripcion, iva, ieps FROM IMPU ORDER BY clave");
        }

        public Esquema getBy(int clave)
        {
            return first<Esquema>("SELECT clave, descripcion, iva, ieps FROM IMPU WHERE clave = @p0", clave.ToString());
        }
    }
}

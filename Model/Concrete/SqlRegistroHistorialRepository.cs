using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    public class SqlRegistroHistorialRepository : SqlRepository
    {
        public SqlRegistroHistorialRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        public void save(RegistroHistorial registro)
        {
            execute("INSERT INTO registrohistorial (folio, tipo, usuario) VALUES (@p0, @p1, @p2)", registro.Folio, registro.Tipo, registro.Usuario);
        }

        public List<RegistroHistorial> getBy(string tipo)
        {
            return query<RegistroHistorial>("SELECT folio, tipo, usuario, fecha FROM registrohistorial WHERE tipo = @p0 ORDER BY id", tipo);
        }
    }
}

/*
 * Writes and reads the ERP's history log by type. Types are stored as text: the enum overloads
 * pass tipo.ToString(), so the column holds the member's name, while the string overload uses its
 * text as given. getNextFolio numbers folios per type. insert fills every column, while save fills
 * only the folio, type and user.
 */
using Model.Abstract;
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    public class SqlRegistroHistorialRepository : SqlRepository, IRegistroHistorialRepository
    {
        public SqlRegistroHistorialRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        public void insert(RegistroHistorial registro)
        {
            execute("INSERT INTO registrohistorial (folio, tipo, clave, usuario, fecha) VALUES (@p0, @p1, @p2, @p3, @p4)",
                    registro.Folio, registro.Tipo, registro.Clave, registro.Usuario, registro.Fecha);
        }

        public IEnumerable<RegistroHistorial> getBy(RegistroHistorialTipo tipo)
        {
            return query<RegistroHistorial>("SELECT folio, tipo, clave, usuario, fecha FROM registrohistorial WHERE tipo = @p0 ORDER BY folio, fecha",
                                            tipo.ToString());
        }

        /// <summary>
        /// One more than the last folio saved of that type. Read outside the callers' transaction, it stays the same
        /// for every row of a save until that save is committed.
        /// </summary>
        protected int getNextFolio(RegistroHistorialTipo tipo)
        {
            // Folios 1 to 7 of a type give 8; a type with no rows gives COALESCE(NULL, 0) + 1 = 1.
            return (int)scalar("SELECT COALESCE(MAX(folio), 0) + 1 FROM registrohistorial WHERE tipo = @p0", tipo.ToString());
        }

        public void save(RegistroHistorial registro)
        {
            // clave and fecha are not written here, so what they hold is left to the table.
            execute("INSERT INTO registrohistorial (folio, tipo, usuario) VALUES (@p0, @p1, @p2)", registro.Folio, registro.Tipo, registro.Usuario);
        }

        public List<RegistroHistorial> getBy(string tipo)
        {
            // Orders by id rather than by folio as the enum overload does, and reads no clave.
            return query<RegistroHistorial>("SELECT folio, tipo, usuario, fecha FROM registrohistorial WHERE tipo = @p0 ORDER BY id", tipo);
        }
    }
}

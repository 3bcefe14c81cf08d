using Model.Abstract;
using Model.Entities;
using System;
using System.Collections.Generic;

namespace Model.Shared
{
    /// <summary>
    /// A catalogue read by key: all its rows, the rows whose key or description holds a text, and the row of a key
    /// (found whatever its case or surrounding blanks).
    /// </summary>
    public abstract class SqlCatalogoRepository<T> : SqlRepository, ICatalogoRepository<T> where T : new()
    {
        private readonly string select, clave, descripcion, orden;

        protected SqlCatalogoRepository(ISqlConnectionDB connection, Func<Configuracion, ConexionBD> seccion,
                                        string select, string clave, string descripcion, string orden = null)
            : base(connection, seccion)
        {
            this.select = select;
            this.clave = clave;
            this.descripcion = descripcion;
            this.orden = orden ?? clave;
        }

        public IEnumerable<T> getAll()
        {
            return query<T>(select + " ORDER BY " + orden);
        }

        public IEnumerable<T> filter(string texto)
        {
            return query<T>(select + " WHERE " + clave + "::text ILIKE @p0 OR " + descripcion + " ILIKE @p0 ORDER BY " + orden,
                            "%" + texto + "%");
        }

        public T getBy(string valor)
        {
            return first<T>(select + " WHERE upper(trim(" + clave + "::text)) = upper(trim(@p0))", valor ?? "");
        }

        public bool exist(string valor)
        {
            return getBy(valor) != null;
        }
    }
}

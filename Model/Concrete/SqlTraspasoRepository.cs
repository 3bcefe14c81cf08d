/*
 * Keeps transfer headers (traspaso) and their lines (traspasopartida) in the ERP database, or in
 * the Sucursales database through the instance that remoto returns. save writes a header, takes
 * the id the database assigns and then writes each line under that id. The other methods list
 * headers, look for an incoming transfer by its uuid, read a header's lines and change a header's
 * status.
 */
using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Model.Concrete
{
    /// <summary>
    /// The transfers and their lines: this branch's (ERP database) or, through <see cref="remoto"/>, those of the
    /// other branches (Sucursales database).
    /// </summary>
    public class SqlTraspasoRepository : SqlRepository
    {
        /// <summary>
        /// Shared prefix; each query appends its own WHERE and ORDER BY, which is why the prefix
        /// ends in a space.
        /// </summary>
        private const string SELECT = "SELECT * FROM traspaso ";

        public SqlTraspasoRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        /// <summary>
        /// Private so that the only other section reachable is the one remoto picks; it always
        /// passes a null connection.
        /// </summary>
        private SqlTraspasoRepository(Func<Configuracion, ConexionBD> seccion) : base(null, seccion) { }

        public static SqlTraspasoRepository remoto()
        {
            return new SqlTraspasoRepository(c => c.Sucursales);
        }

        public IEnumerable<AltaTraspasoSae> getAll()
        {
            // Newest first; on equal dates the higher id, the one written later, comes first.
            return query<AltaTraspasoSae>(SELECT + "ORDER BY fecha DESC, id DESC");
        }

        public IEnumerable<AltaTraspasoSae> getSalidasHacia(int numeroAlmacen)
        {
            // Outgoing transfers for one destination warehouse, skipping those with status 'C',
            // oldest first.
            return query<AltaTraspasoSae>(SELECT + "WHERE tipodocumento = 'Salida' AND estatus <> 'C' AND numeroalmacendestino = @p0 ORDER BY fecha", numeroAlmacen);
        }

        public bool existEntrada(string uuid)
        {
            // True when an incoming transfer with this uuid is already stored.
            return scalar("SELECT 1 FROM traspaso WHERE tipodocumento = 'Entrada' AND uuid = @p0", uuid) != null;
        }

        public ObservableCollection<AltaTraspasoSae_Partida> getPartidas(int idTraspaso)
        {
            // Wrapped in an ObservableCollection so a bound list can follow later adds and
            // removals.
            return new ObservableCollection<AltaTraspasoSae_Partida>(
                query<AltaTraspasoSae_Partida>("SELECT * FROM traspasopartida WHERE idtraspaso = @p0 ORDER BY id", idTraspaso));
        }

        public void save(AltaTraspasoSae t)
        {
            // The header must go in first: RETURNING id gives the key every line needs, and it is
            // also written back to t.Id for the caller.
            t.Id = (int)scalar("INSERT INTO traspaso (tipodocumento, tipo, numero, descripcion, numeroalmacen, numeroalmacendestino, foliodocumento, " +
                               "sucursal, observaciones, fecha, estatus, uuid) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11) RETURNING id",
                               t.TipoDocumento, t.Tipo, t.Numero, t.Descripcion, t.NumeroAlmacen, t.NumeroAlmacenDestino, t.FolioDocumento,
                               t.Sucursal, t.Observaciones, t.Fecha, t.Estatus, t.UUID);
            // Each line is inserted with t.Id as idtraspaso; an empty Partidas writes a header
            // with no lines.
            foreach (AltaTraspasoSae_Partida p in t.Partidas)
                execute("INSERT INTO traspasopartida (idtraspaso, producto, descripcion, cantidad, numeroalmacen, numeroalmacenapuntado, costoporunidad, unidadmedida) " +
                        "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                        t.Id, p.Producto, p.Descripcion, p.Cantidad, p.NumeroAlmacen, p.NumeroAlmacenApuntado, p.CostoPorUnidad, p.UnidadMedida);
        }

        public void updateEstatus(int id, string estatus)
        {
            execute("UPDATE traspaso SET estatus = @p0 WHERE id = @p1", estatus, id);
        }
    }
}

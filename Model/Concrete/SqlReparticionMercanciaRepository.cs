/*
 * Stores and reads distributions of goods and their lines in the ERP database. A distribution's
 * folio is RM- followed by its id: save inserts the header, takes the id the database returns,
 * writes the folio back, and then inserts each line under that id. getVigentesBy finds issued
 * distributions by folio text, getPartidasBy loads a folio's lines as an observable collection,
 * and cancel marks a header cancelled with the current time.
 */
using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Model.Concrete
{
    /// <summary>The distributions of goods and their lines.</summary>
    public class SqlReparticionMercanciaRepository : SqlRepository
    {
        /// <summary>
        /// The prefix of every folio; nextFolio and save both append an id to it.
        /// </summary>
        public const string FOLIO = "RM-";

        public SqlReparticionMercanciaRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        public IEnumerable<AltaReparticionMercancia> getAll()
        {
            return query<AltaReparticionMercancia>("SELECT * FROM reparticionmercancia ORDER BY id DESC");
        }

        /// <summary>The issued distributions whose folio holds the text.</summary>
        public List<AltaReparticionMercancia> getVigentesBy(string folio)
        {
            // Wrapping the text in % matches it anywhere in the folio, ignoring case: "12" finds
            // RM-12 and RM-112.
            return query<AltaReparticionMercancia>("SELECT * FROM reparticionmercancia WHERE estatus = 'E' AND folio ILIKE @p0 ORDER BY id", "%" + folio + "%");
        }

        public string nextFolio()
        {
            // Predicts the next folio from the highest id, so ids up to 12 give RM-13. save uses
            // the id its insert returns instead, which differs from this prediction if another
            // save runs in between.
            return FOLIO + ((int)scalar("SELECT COALESCE(MAX(id), 0) + 1 FROM reparticionmercancia"));
        }

        /// <summary>The lines, with the quantities still to be sent equal to those distributed.</summary>
        public ObservableCollection<AltaReparticionMercancia_Producto> getPartidasBy(string folio)
        {
            // isassigned is true for every line read, and the join through the header finds the
            // lines by folio, in line id order.
            return new ObservableCollection<AltaReparticionMercancia_Producto>(query<AltaReparticionMercancia_Producto>(
                "SELECT p.*, p.cantidadcm AS cantidadcmpxr, p.cantidadcb AS cantidadcbpxr, p.cantidadfm AS cantidadfmpxr, true AS isassigned " +
                "FROM reparticionmercanciaproducto p JOIN reparticionmercancia r ON r.id = p.idreparticion WHERE r.folio = @p0 ORDER BY p.id", folio));
        }

        /// <summary>Stores the distribution under the folio RM-(its id).</summary>
        public void save(AltaReparticionMercancia r)
        {
            // RETURNING id gives the new header's id from the same statement; the folio column is
            // filled only afterwards, by the update.
            r.Id = (int)scalar("INSERT INTO reparticionmercancia (estatus, fechaelaboracion, fechacancelacion, observaciones, proveedor) " +
                               "VALUES (@p0, @p1, @p2, @p3, @p4) RETURNING id", r.Estatus, r.FechaElaboracion, r.FechaCancelacion, r.Observaciones, r.Proveedor);
            // An id of 27 gives RM-27, which is also left in r.Folio for the caller.
            r.Folio = FOLIO + r.Id;
            execute("UPDATE reparticionmercancia SET folio = @p0 WHERE id = @p1", r.Folio, r.Id);
            // Each line is tied to the header by r.Id. A null Partidas throws here, after the
            // header and its folio are already written.
            foreach (AltaReparticionMercancia_Producto p in r.Partidas)
                execute("INSERT INTO reparticionmercanciaproducto (idreparticion, producto, descripcion, ultimocostoporunidad, unidadempaque, lineaproducto, " +
                        "proveedor1, proveedor2, cantidadcm, cantidadcb, cantidadfm) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)",
                        r.Id, p.Producto, p.Descripcion, p.UltimoCostoPorUnidad, p.UnidadEmpaque, p.LineaProducto, p.Proveedor1, p.Proveedor2,
                        p.CantidadCM, p.CantidadCB, p.CantidadFM);
        }

        public void cancel(AltaReparticionMercancia r)
        {
            // Status C and the time are also set on the object, so the caller's copy matches the
            // row. The update is keyed by r.Id, so r must carry the id from save or from a read.
            r.Estatus = "C";
            r.FechaCancelacion = DateTime.Now;
            execute("UPDATE reparticionmercancia SET estatus = @p0, fechacancelacion = @p1 WHERE id = @p2", r.Estatus, r.FechaCancelacion, r.Id);
        }
    }
}

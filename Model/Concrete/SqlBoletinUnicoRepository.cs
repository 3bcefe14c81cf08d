/*
 * Reads and writes bulletins and their product rows through SqlRepository. The constructor chooses
 * which configuration section supplies the connection: ERP for the public one, LINKED_ERP for the
 * instance from remoto. Each bulletin is loaded with its products, and saving inserts the header
 * before its products.
 */
using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Model.Concrete
{
    /// <summary>
    /// The bulletins with their products: this installation's (ERP database) or, through <see cref="remoto"/>, the
    /// central server's (LINKED_ERP database).
    /// </summary>
    public class SqlBoletinUnicoRepository : SqlRepository
    {
        public SqlBoletinUnicoRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        /// <summary>
        /// Passes a null connection, so the base works from the selected configuration section
        /// alone.
        /// </summary>
        private SqlBoletinUnicoRepository(Func<Configuracion, ConexionBD> seccion) : base(null, seccion) { }

        public static SqlBoletinUnicoRepository remoto()
        {
            return new SqlBoletinUnicoRepository(c => c.LINKED_ERP);
        }

        public IEnumerable<BoletinUnico> getAll()
        {
            // The headers are read first, newest folio first. Then one query per bulletin fills
            // its Productos, each marked with isassigned true.
            List<BoletinUnico> boletines = query<BoletinUnico>("SELECT * FROM boletinunico ORDER BY folio DESC");
            foreach (BoletinUnico b in boletines)
                b.Productos = new ObservableCollection<BoletinUnico_Producto>(
                    query<BoletinUnico_Producto>("SELECT *, true AS isassigned FROM boletinunicoproducto WHERE idboletin = @p0 ORDER BY id", b.Id));
            return boletines;
        }

        public int nextFolio()
        {
            // The next folio is one above the highest: 1 when there are no bulletins, 42 when the
            // highest is 41.
            return (int)scalar("SELECT COALESCE(MAX(folio), 0) + 1 FROM boletinunico");
        }

        public bool existFolio(int folio)
        {
            // SELECT 1 yields no row when the folio is absent, so the scalar is null and the
            // result is false.
            return scalar("SELECT 1 FROM boletinunico WHERE folio = @p0", folio) != null;
        }

        public void save(BoletinUnico b)
        {
            // RETURNING id sets b.Id before the loop, because every product row needs it as
            // idboletin.
            b.Id = (int)scalar("INSERT INTO boletinunico (folio, fecha, numerosucursales) VALUES (@p0, @p1, @p2) RETURNING id", b.Folio, b.Fecha, b.NumeroSucursales);
            foreach (BoletinUnico_Producto p in b.Productos)
                execute("INSERT INTO boletinunicoproducto (idboletin, cve_art, descr, fechainicio, fechafin, preciaso, precionormal, aplicasucursal16, " +
                        "aplicasucursal23, aplicasucursal26) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                        b.Id, p.CVE_ART, p.DESCR, p.FechaInicio, p.FechaFin, p.Preciaso, p.PrecioNormal, p.AplicaSucursal16, p.AplicaSucursal23, p.AplicaSucursal26);
        }
    }
}

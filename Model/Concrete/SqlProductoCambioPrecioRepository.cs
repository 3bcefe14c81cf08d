/*
 * Keeps the product rows of each price-change folio in the ERP table and applies point-of-sale
 * changes to SAE. altaProducto registers a new product in INVE and then sets its public price.
 * cambiarPrecio sets the public price of a product only after checking that the product exists.
 * The three helper repositories are built on the same connection argument as this one.
 */
using Model.Abstract;
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>The products of each price change, and the new products and prices that come from the point of sale.</summary>
    public class SqlProductoCambioPrecioRepository : SqlRepository, IProductoCambioPrecioRepository
    {
        private readonly SqlPrecioRepository precios;
        private readonly SqlInveAltaRepository inventario;
        private readonly SqlProductoRepository productos;

        public SqlProductoCambioPrecioRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP)
        {
            // The helpers receive the same connection argument, so when a connection is given, the
            // price, inventory and product calls run on it together with this repository's own.
            precios = new SqlPrecioRepository(connection);
            inventario = new SqlInveAltaRepository(connection);
            productos = new SqlProductoRepository(connection);
        }

        public void insert(ProductoCambioPrecio p)
        {
            execute("INSERT INTO productocambioprecio (folio, clave, descripcion, lineaproduccion, unidadmedida, unidadalta, claveesquemaimpu, " +
                    "clvprov, clvcatprov, cve_prodserv, precio1) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)",
                    p.Folio, p.Clave, p.Descripcion, p.LineaProduccion, p.UnidadMedida, p.UnidadAlta, p.ClaveEsquemaImpu,
                    p.ClvProv, p.ClvCatProv, p.CVE_PRODSERV, p.Precio1);
        }

        public List<ProductoCambioPrecio> getBy(int folio)
        {
            return query<ProductoCambioPrecio>("SELECT folio, clave, descripcion, lineaproduccion, unidadmedida, unidadalta, claveesquemaimpu, " +
                                               "clvprov, clvcatprov, cve_prodserv, precio1 FROM productocambioprecio WHERE folio = @p0 ORDER BY clave", folio);
        }

        public void altaProducto(string clave, string descripcion, float precio)
        {
            var datos = new DatosGenerales { Clave = clave, Descripcion = descripcion };
            // Under the tax scheme INVE gives a product by default.
            inventario.insert(new Producto { DatosGenerales = datos, PreciosYControl = new PreciosYControl { Esquema = 1 } });
            // The price is written only after the INVE insert returns, under price number 1; if
            // the insert throws, no price is stored.
            precios.guardar(clave, SqlPrecioRepository.PUBLICO, precio);
        }

        public void cambiarPrecio(string clave, float precio)
        {
            // An unknown key throws KeyNotFoundException, with the key as its message, before any
            // write. Without this check, guardar's upsert would create a price row for a product
            // that INVE lacks.
            if (!productos.exist(clave))
                throw new KeyNotFoundException(clave);
            precios.guardar(clave, SqlPrecioRepository.PUBLICO, precio);
        }
    }
}

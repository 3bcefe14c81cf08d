/*
 * Reads history rows of one type and joins them with product, price, supplier and order data to
 * show what a folio holds. The reports pick one day's rows and turn each into six strings in the
 * order of the heading array. Each report passes its row builder as a delegate that runs inside
 * escribir's try, so a failing query fails the same way as a failing file write: the method
 * returns false and the exception is dropped. No state is kept between calls; the class holds only
 * the injected repositories.
 */
using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Controller
{
    /// <summary>
    /// The history of product registrations, price changes and purchase orders, the detail of each folio, and the
    /// reports of one day's registrations or price changes as PDF or XLSX files.
    /// </summary>
    public class HistorialController
    {
        /// <summary>
        /// Column headings of both report formats; fila builds every row in this same order, so
        /// adding or moving a column means changing both.
        /// </summary>
        private static readonly string[] ENCABEZADOS = { "Folio", "Clave", "Descripción", "Línea", "Proveedor", "Precio público" };

        private readonly IRegistroHistorialRepository historialRepository;
        private readonly SqlProductoRepository productoRepository;
        private readonly SqlOrdenCompraRepository ordenCompraRepository;
        private readonly IPrecioRepository precioRepository;
        private readonly SqlClaveProveedorProductoRepository claveProveedorRepository;
        private readonly IProveedorRepository proveedorRepository;
        private readonly IProductoCambioPrecioRepository productoCambioPrecioRepository;

        public HistorialController(IRegistroHistorialRepository historialRepository, SqlProductoRepository productoRepository,
                                   SqlOrdenCompraRepository ordenCompraRepository, IPrecioRepository precioRepository,
                                   SqlClaveProveedorProductoRepository claveProveedorRepository, IProveedorRepository proveedorRepository,
                                   IProductoCambioPrecioRepository productoCambioPrecioRepository, SqlConfiguracionRepository configuracionRepository)
        {
            this.historialRepository = historialRepository;
            this.productoRepository = productoRepository;
            this.ordenCompraRepository = ordenCompraRepository;
            this.precioRepository = precioRepository;
            this.claveProveedorRepository = claveProveedorRepository;
            this.proveedorRepository = proveedorRepository;
            this.productoCambioPrecioRepository = productoCambioPrecioRepository;
        }

        /// <summary>Every history row of that type, several per folio.</summary>
        public IEnumerable<RegistroHistorial> getHistorial(RegistroHistorialTipo tipo)
        {
            return historialRepository.getBy(tipo);
        }

        /// <summary>The order of that folio with its supplier.</summary>
        public OrdenCompra getDetail(RegistroHistorial registro)
        {
            // When no order has that folio, orden is null, the supplier is not looked up and null
            // is returned.
            OrdenCompra orden = ordenCompraRepository.getBy(registro.Folio);
            if (orden != null)
                orden.Proveedor = proveedorRepository.getBy(orden.ClaveProveedor);
            return orden;
        }

        /// <summary>
        /// The changed products of a price-change history row, found by the row's folio.
        /// </summary>
        public List<ProductoCambioPrecio> getDetailCambioPrecio(RegistroHistorial registro)
        {
            return productoCambioPrecioRepository.getBy(registro.Folio);
        }

        /// <summary>The products registered under a folio, with their prices, supplier and category.</summary>
        public IEnumerable<Producto> getProductos(int folio)
        {
            // Every NUEVO_PRODUCTO row is read, then filtered by folio in memory. Each match costs
            // several repository reads through getProducto. ToList runs all of this now rather
            // than when the caller enumerates the result.
            return getHistorial(RegistroHistorialTipo.NUEVO_PRODUCTO).Where(r => r.Folio == folio).Select(r => getProducto(r.Clave)).ToList();
        }

        /// <summary>
        /// The public price and price 3 come from the price repository. Supplier and category are
        /// overwritten only when the supplier-key lookup returns a row; otherwise they keep what
        /// the product repository gave.
        /// </summary>
        private Producto getProducto(string clave)
        {
            Producto producto = productoRepository.getBy(clave);
            producto.PreciosYControl.Publico = precioRepository.getPrecio(clave, SqlPrecioRepository.PUBLICO);
            producto.PreciosYControl.Precio3 = precioRepository.getPrecio(clave, SqlPrecioRepository.PRECIO3);
            PreciosYControl proveedor = claveProveedorRepository.getBy(clave);
            if (proveedor != null)
            {
                producto.PreciosYControl.Proveedor1 = proveedor.Proveedor1;
                producto.PreciosYControl.Categoria = proveedor.Categoria;
            }
            return producto;
        }

        public bool generarReporteAltaProducto(DateTime dia, string path)
        {
            // The title carries the day in day/month/year form, and the rows are not built until
            // escribirPdf runs the delegate.
            return escribirPdf(path, "Alta de productos del " + dia.ToString("dd/MM/yyyy"), () => filasAltaProducto(dia));
        }

        public bool generarReporteAltaProductoXls(DateTime dia, string path)
        {
            return escribirXls(path, "Alta de productos del " + dia.ToString("dd/MM/yyyy"), () => filasAltaProducto(dia));
        }

        public bool generarReporteCambioPrecio(DateTime dia, string path)
        {
            return escribirPdf(path, "Cambios de precio del " + dia.ToString("dd/MM/yyyy"), () => filasCambioPrecio(dia));
        }

        public bool generarReporteCambioPrecioXls(DateTime dia, string path)
        {
            return escribirXls(path, "Cambios de precio del " + dia.ToString("dd/MM/yyyy"), () => filasCambioPrecio(dia));
        }

        /// <summary>
        /// Only the date parts are compared, so a row written at any hour of that day matches. The
        /// whole history of the type is still read first.
        /// </summary>
        private IEnumerable<RegistroHistorial> delDia(RegistroHistorialTipo tipo, DateTime dia)
        {
            return getHistorial(tipo).Where(r => r.Fecha.Date == dia.Date);
        }

        private List<string[]> filasAltaProducto(DateTime dia)
        {
            // Gives one report row per registration row, with the product re-read from the
            // inventory. A key that was registered twice that day appears twice.
            return delDia(RegistroHistorialTipo.NUEVO_PRODUCTO, dia).Select(r => new { r.Folio, p = getProducto(r.Clave) })
                .Select(x => fila(x.Folio, x.p.DatosGenerales.Clave, x.p.DatosGenerales.Descripcion, x.p.DatosGenerales.Linea,
                                  x.p.PreciosYControl.Proveedor1, x.p.PreciosYControl.Publico)).ToList();
        }

        private List<string[]> filasCambioPrecio(DateTime dia)
        {
            // A price change leaves several history rows under one folio. Distinct makes each
            // folio's products load once; without it, every product would repeat once per history
            // row of its folio. The supplier column shows ClvProv and the price column shows
            // Precio1.
            return delDia(RegistroHistorialTipo.CAMBIO_PRECIO, dia).Select(r => r.Folio).Distinct()
                .SelectMany(folio => productoCambioPrecioRepository.getBy(folio))
                .Select(p => fila(p.Folio, p.Clave, p.Descripcion, p.LineaProduccion, p.ClvProv, p.Precio1)).ToList();
        }

        private static string[] fila(int folio, string clave, string descripcion, string linea, string proveedor, float precio)
        {
            // The price is written with two decimals, so 12.5 becomes "12.50". The decimal
            // separator follows the current culture.
            return new[] { folio.ToString(), clave, descripcion, linea, proveedor, precio.ToString("0.00") };
        }

        /// <summary>A PDF with a title and a table of the rows; false when it could not be written.</summary>
        private static bool escribirPdf(string path, string titulo, Func<List<string[]>> filas)
        {
            // The empty array takes the place where the purchase order PDF passes its header
            // lines, so the report shows only the title and the table.
            return escribir(() => FaseII.Reporte.pdf(path, titulo, new string[0], ENCABEZADOS, filas()));
        }

        /// <summary>A workbook with the title in the first row, then the headings and the rows.</summary>
        private static bool escribirXls(string path, string titulo, Func<List<string[]>> filas)
        {
            return escribir(() => FaseII.Reporte.xlsx(path, titulo, ENCABEZADOS, filas()));
        }

        /// <summary>
        /// Any exception, from the query or from the writer, turns into false. Unlike
        /// OrdenCompraController's print methods, no message reaches the caller.
        /// </summary>
        private static bool escribir(Action escritura)
        {
            try
            {
                escritura();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

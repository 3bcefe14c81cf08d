/*
 * Builds and stores purchase orders. Products are loaded one by one or from a spreadsheet: Import
 * reads the rows and searchInRepository matches them against the inventory. splitOrden can divide
 * an order in two by IVA. Save needs the folio object and note folio from folioActual and
 * folioObservaciones. It advances the folio, then writes the note, order, free fields, lines and
 * history row in that order. printPdf and printXls render the same header lines and the same nine
 * columns.
 */
using ClosedXML.Excel;
using Model.Concrete;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Controller
{
    /// <summary>
    /// The phase I purchase order: products and their prices and taxes, the split of an order into one with IVA
    /// and one without, saving each with its folio, notes, free fields and history record, and its PDF and XLSX.
    /// </summary>
    public class OrdenCompraController
    {
        /// <summary>
        /// Headings of the order table. fila and the XLSX loop write product values in this same
        /// order.
        /// </summary>
        private static readonly string[] COLUMNAS = { "Partida", "Clave", "Descripción", "Cantidad", "Precio", "Desc. %", "IVA %", "IEPS %", "Subtotal" };

        private readonly SqlFolioOrdenCompraRepository folioRepository;
        private readonly SqlOrdenCompraRepository ordenRepository;
        private readonly SqlProductoOrdenCompraRepository productoRepository;
        private readonly SqlObservacionRepository observacionRepository;
        private readonly SqlEsquemaRepository esquemaRepository;
        private readonly SqlCampoLibreRepository campoLibreRepository;
        private readonly SqlRegistroHistorialRepository historialRepository;

        public OrdenCompraController(SqlFolioOrdenCompraRepository folioRepository, SqlOrdenCompraRepository ordenRepository,
            SqlProductoOrdenCompraRepository productoRepository, SqlObservacionRepository observacionRepository, SqlEsquemaRepository esquemaRepository,
            SqlCampoLibreRepository campoLibreRepository, SqlRegistroHistorialRepository historialRepository)
        {
            this.folioRepository = folioRepository;
            this.ordenRepository = ordenRepository;
            this.productoRepository = productoRepository;
            this.observacionRepository = observacionRepository;
            this.esquemaRepository = esquemaRepository;
            this.campoLibreRepository = campoLibreRepository;
            this.historialRepository = historialRepository;
        }

        public int getNumeroAlmacen()
        {
            // Reads the configuration through a new repository on every call rather than through
            // an injected one.
            return new SqlConfiguracionRepository().get().ConfiguracionMultialmacen.AlmacenDefault;
        }

        /// <summary>The last folio given.</summary>
        public FolioOrdenCompra folioActual()
        {
            return folioRepository.get();
        }

        public FolioObservacion folioObservaciones()
        {
            return observacionRepository.getFolio();
        }

        public Esquema getEsquema(int clave)
        {
            // The scheme key is passed as decimal text, so 3 is looked up as "3".
            return esquemaRepository.getBy(clave.ToString());
        }

        public float getPrecio(string clave)
        {
            return productoRepository.getPrecio(clave);
        }

        public ProductoOrdenCompra getProductoBy(string clave)
        {
            return productoRepository.getBy(clave);
        }

        /// <summary>The new product takes the place and quantity of the one it replaces.</summary>
        public void replace(ProductoOrdenCompra nuevo, ProductoOrdenCompra actual)
        {
            // Only the line number and quantity carry over. Price, discount and taxes stay those
            // of the new product.
            nuevo.NumeroPartida = actual.NumeroPartida;
            nuevo.Cantidad = actual.Cantidad;
        }

        /// <summary>
        /// Reads the product list of a spreadsheet: from its second row, column A the key, B the quantity
        /// (1 when empty) and C the discount in percent.
        /// </summary>
        public List<ProductoOrdenCompra> Import(string fileName)
        {
            using (var libro = new XLWorkbook(fileName))
            {
                // Skip(1) drops the first used row as a heading, and rows with an empty column A
                // are left out. GetDouble throws when B or C holds non-numeric text, and that
                // exception leaves Import. ToList must run inside the using block, because the
                // rows cannot be read once the workbook is disposed.
                return libro.Worksheet(1).RowsUsed().Skip(1).Where(r => !r.Cell(1).IsEmpty()).Select(r => new ProductoOrdenCompra
                {
                    Clave = r.Cell(1).GetString().Trim(),
                    Cantidad = r.Cell(2).IsEmpty() ? 1 : (float)r.Cell(2).GetDouble(),
                    Descuento1 = r.Cell(3).IsEmpty() ? 0 : (float)r.Cell(3).GetDouble()
                }).ToList();
            }
        }

        /// <summary>The products of the inventory with the imported keys, quantities and discounts; the keys not found go to noEncontrados.</summary>
        public List<ProductoOrdenCompra> searchInRepository(List<ProductoOrdenCompra> productos, List<string> noEncontrados)
        {
            var encontrados = new List<ProductoOrdenCompra>();
            foreach (var importado in productos)
            {
                // Each imported key is looked up on its own, so a key listed twice is looked up
                // twice and, if found, added twice.
                ProductoOrdenCompra producto = productoRepository.getBy(importado.Clave);
                if (producto == null)
                {
                    noEncontrados.Add(importado.Clave);
                    continue;
                }
                // The imported quantity and discount replace the inventory's values; every other
                // field comes from the repository.
                producto.Cantidad = importado.Cantidad;
                producto.Descuento1 = importado.Descuento1;
                encontrados.Add(producto);
            }
            return encontrados;
        }

        /// <summary>The products with IVA go to conIva, the others to sinIva; an order with no products comes back null.</summary>
        public void splitOrden(OrdenCompra orden, out OrdenCompra conIva, out OrdenCompra sinIva)
        {
            // Products with IVA of exactly 0 go to sinIva. The product objects are the same ones
            // in the source order and in its part; only the list is new.
            conIva = copia(orden, orden.Productos.Where(p => p.IVA > 0));
            sinIva = copia(orden, orden.Productos.Where(p => p.IVA <= 0));
        }

        private static OrdenCompra copia(OrdenCompra orden, IEnumerable<ProductoOrdenCompra> productos)
        {
            // Header fields are copied and the note gets a new object with the same text, so
            // orden.Observacion must not be null. The folio is not copied, so each part receives
            // its own in Save.
            if (!productos.Any())
                return null;
            return new OrdenCompra
            {
                NumeroAlmacen = orden.NumeroAlmacen, ClaveProveedor = orden.ClaveProveedor, Proveedor = orden.Proveedor, Descuento = orden.Descuento,
                RefProveedor = orden.RefProveedor, Entrega = orden.Entrega, Observacion = new Observacion { Content = orden.Observacion.Content },
                Productos = productos.ToList()
            };
        }

        /// <summary>
        /// Gives the order the folio after the given one and saves it with its note, free fields, products (numbered
        /// from 1, each with its note) and a history record. False when anything fails; the caller rolls back.
        /// </summary>
        public bool Save(Usuario usuario, OrdenCompra orden, FolioOrdenCompra folio, FolioObservacion folioObservacion)
        {
            try
            {
                // The folio object is changed in place. With NumeroFolio at 120, this order gets
                // 121 and the folio row is updated to 121. Saving both halves of a split with the
                // same object therefore gives consecutive folios. After a failure, the object
                // keeps the increment.
                folio.NumeroFolio++;
                orden.Folio = folio.NumeroFolio;
                folioRepository.update(folio);
                // The order's note is written first, with the same note folio object that each
                // product's note uses below.
                observacionRepository.save(orden.Observacion, folioObservacion);
                ordenRepository.save(orden, usuario?.Name);
                campoLibreRepository.save(orden);
                // Lines are renumbered 1 to n in list order, whatever NumeroPartida they had
                // before, so each half of a split starts again at 1.
                int partida = 0;
                foreach (var producto in orden.Productos)
                {
                    producto.Folio = orden.Folio;
                    producto.NumeroPartida = ++partida;
                    // A product's note is saved only when it has text, and producto.Observacion
                    // must not be null.
                    if (!string.IsNullOrEmpty(producto.Observacion.Content))
                        observacionRepository.save(producto.Observacion, folioObservacion);
                    productoRepository.save(producto);
                }
                // Writes one history row per order, keyed by the folio that
                // HistorialController.getDetail later looks up.
                historialRepository.save(new RegistroHistorial { Folio = orden.Folio, Tipo = RegistroHistorialTipo.ORDEN_DE_COMPRA.ToString(), Usuario = usuario?.Name });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool printPdf(OrdenCompra orden, string path, out string error)
        {
            error = "";
            try
            {
                // The last argument holds five total lines in N2 form, with group separators and
                // two decimals, such as 1,234.50 in an English culture.
                FaseII.Reporte.pdf(path, "Orden de compra " + orden.Folio, encabezado(orden), COLUMNAS, orden.Productos.Select(fila),
                    new[] { "Subtotal: " + orden.Subtotal.ToString("N2"), "Descuento: " + orden.TotalDescuento.ToString("N2"), "IEPS: " + orden.TotalIeps.ToString("N2"),
                        "IVA: " + orden.TotalIva.ToString("N2"), "Total: " + orden.CalculoTotal.ToString("N2") });
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }

        public bool printXls(OrdenCompra orden, string path, out string error)
        {
            error = "";
            try
            {
                // Header lines fill rows 1 to 4, one row is left blank, the headings go in row 6
                // and products start in row 7. With two products the last is in row 8, and Total
                // sits two rows lower, in row 10, columns H and I. Values are assigned as numbers,
                // not as text.
                using (var libro = new XLWorkbook())
                {
                    var hoja = libro.Worksheets.Add("Orden " + orden.Folio);
                    int renglon = 1;
                    foreach (string linea in encabezado(orden))
                        hoja.Cell(renglon++, 1).Value = linea;
                    renglon++;
                    for (int c = 0; c < COLUMNAS.Length; c++)
                        hoja.Cell(renglon, c + 1).Value = COLUMNAS[c];
                    foreach (var p in orden.Productos)
                    {
                        renglon++;
                        hoja.Cell(renglon, 1).Value = p.NumeroPartida;
                        hoja.Cell(renglon, 2).Value = p.Clave;
                        hoja.Cell(renglon, 3).Value = p.Descripcion;
                        hoja.Cell(renglon, 4).Value = p.Cantidad;
                        hoja.Cell(renglon, 5).Value = p.Precio;
                        hoja.Cell(renglon, 6).Value = p.Descuento1;
                        hoja.Cell(renglon, 7).Value = p.IVA;
                        hoja.Cell(renglon, 8).Value = p.IEPS;
                        hoja.Cell(renglon, 9).Value = p.Subtotal;
                    }
                    hoja.Cell(renglon + 2, 8).Value = "Total";
                    hoja.Cell(renglon + 2, 9).Value = orden.CalculoTotal;
                    libro.SaveAs(path);
                }
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }

        private static IEnumerable<string> encabezado(OrdenCompra orden)
        {
            // A missing supplier or note leaves the text after the label empty instead of
            // throwing.
            return new[] { "Proveedor: " + orden.ClaveProveedor + " " + orden.Proveedor?.Nombre, "Ref. proveedor: " + orden.RefProveedor,
                "Almacén: " + orden.NumeroAlmacen, "Observaciones: " + orden.Observacion?.Content };
        }

        private static string[] fila(ProductoOrdenCompra p)
        {
            // The PDF table row; every number is written in N2 form.
            return new[] { p.NumeroPartida.ToString(), p.Clave, p.Descripcion, p.Cantidad.ToString("N2"), p.Precio.ToString("N2"), p.Descuento1.ToString("N2"),
                p.IVA.ToString("N2"), p.IEPS.ToString("N2"), p.Subtotal.ToString("N2") };
        }
    }
}

/*
 * Copies a catalog product's data into the line types of purchase orders, stock distributions,
 * transfers, purchases, purchase returns, quotes, invoices, remissions and invoice returns. There
 * is one ConvertTo overload per line type, and each writes fields on the destination it is given
 * and returns nothing. Purchase-side lines take COSTO_PROM as both unit price and unit cost, while
 * sale-side lines take the public price and fall back to COSTO_PROM. Asignar ties these together:
 * it loads a product and its prices by the line's key through the SelectorProductoController
 * singleton, then lets dynamic dispatch pick the overload that matches the line's runtime type.
 */
using Controller.FaseII;
using Model;
using Model.Entities;
using System;

namespace Sylania.CatalogoFacturacion
{
    using ProductoOrdenCompra = Model.Entities.ProductoOrdenCompra;

    public class AdapterProductoOrdenCompra
    {
        /// <summary>
        /// Fills only the key and description of the bulletin line; every other field on
        /// productoBup is left as it was.
        /// </summary>
        public static void ConvertTo(ProductoOrdenCompra producto, BoletinUnico_Producto productoBup)
        {
            productoBup.CVE_ART = producto.Clave;
            productoBup.DESCR = producto.Descripcion;
        }

        /// <summary>
        /// Seeds a distribution line: the supplier key and supplier category key go to Proveedor1
        /// and Proveedor2, and CantidadCM, CantidadCB and CantidadFM start at 0, so the line
        /// carries no quantities until they are filled in.
        /// </summary>
        public static void ConvertTo(ProductoOrdenCompra producto, AltaReparticionMercancia_Producto productoReparticion)
        {
            productoReparticion.Producto = producto.Clave;
            productoReparticion.Descripcion = producto.Descripcion;
            productoReparticion.UltimoCostoPorUnidad = producto.CostoPorUnidad;
            productoReparticion.UnidadEmpaque = producto.UnidadEmpaque;
            productoReparticion.LineaProducto = producto.Linea;
            productoReparticion.Proveedor1 = producto.ClaveProveedor;
            productoReparticion.Proveedor2 = producto.ClaveCategoriaProveedor;
            productoReparticion.CantidadCM = 0;
            productoReparticion.CantidadCB = 0;
            productoReparticion.CantidadFM = 0;
        }

        public static void ConvertTo(ProductoOrdenCompra producto, AltaOrdenCompraSae_Partida productoOrdenCompra)
        {
            // Both arguments are checked before any field is written, so a null fails with a plain
            // Exception and no half-filled line is left behind.
            if (producto == null) throw new Exception("Producto es null");
            if (productoOrdenCompra == null) throw new Exception("productoOrdenCompra es null");
            productoOrdenCompra.Producto = producto.Clave;
            productoOrdenCompra.Descripcion = producto.Descripcion;
            productoOrdenCompra.Ieps = producto.IEPS;
            productoOrdenCompra.Iva = producto.IVA;
            productoOrdenCompra.Esquema = producto.EsquemaImpuesto;
            // Purchase price and unit cost are both the average cost: with COSTO_PROM 12.50,
            // PrecioUnitario and CostoPorUnidad both become 12.50.
            productoOrdenCompra.PrecioUnitario = producto.COSTO_PROM;
            productoOrdenCompra.CostoPorUnidad = producto.COSTO_PROM;
            productoOrdenCompra.UnidadMedida = producto.Unidad;
            productoOrdenCompra.Existencia = producto.EXIST;
            productoOrdenCompra.TipoProducto = producto.TipoProducto;
        }

        public static void ConvertTo(ProductoOrdenCompra producto, AltaTraspasoSae_Partida productoTraspaso)
        {
            productoTraspaso.Producto = producto.Clave;
            productoTraspaso.Descripcion = producto.Descripcion;
            productoTraspaso.CostoPorUnidad = producto.COSTO_PROM;
            productoTraspaso.Existencia = producto.EXIST;
            productoTraspaso.TipoProducto = producto.TipoProducto;
            productoTraspaso.UnidadMedida = producto.Unidad;
            productoTraspaso.UnidadEmpaque = producto.UnidadEmpaque;
            productoTraspaso.Departamento = producto.Linea;
            // Precios is dereferenced directly, so producto.Precios must be set beforehand, as
            // Asignar does through setPrecios; unlike the sale overloads, there is no fallback to
            // COSTO_PROM.
            productoTraspaso.Precio = producto.Precios.PrecioPublico;
        }

        /// <summary>
        /// Writes the same ten fields as the AltaCompraSae_Partida overload below, only to the
        /// purchase-return line type.
        /// </summary>
        public static void ConvertTo(ProductoOrdenCompra producto, AltaCompraDevolucionSae_Partida productoCompra)
        {
            productoCompra.Producto = producto.Clave;
            productoCompra.Descripcion = producto.Descripcion;
            productoCompra.Ieps = producto.IEPS;
            productoCompra.Iva = producto.IVA;
            productoCompra.PrecioUnitario = producto.COSTO_PROM;
            productoCompra.CostoPorUnidad = producto.COSTO_PROM;
            productoCompra.UnidadMedida = producto.Unidad;
            productoCompra.Existencia = producto.EXIST;
            productoCompra.TipoProducto = producto.TipoProducto;
            productoCompra.Esquema = producto.EsquemaImpuesto;
        }

        public static void ConvertTo(ProductoOrdenCompra producto, AltaCompraSae_Partida productoCompra)
        {
            productoCompra.Producto = producto.Clave;
            productoCompra.Descripcion = producto.Descripcion;
            productoCompra.Ieps = producto.IEPS;
            productoCompra.Iva = producto.IVA;
            productoCompra.PrecioUnitario = producto.COSTO_PROM;
            productoCompra.CostoPorUnidad = producto.COSTO_PROM;
            productoCompra.UnidadMedida = producto.Unidad;
            productoCompra.Existencia = producto.EXIST;
            productoCompra.TipoProducto = producto.TipoProducto;
            productoCompra.Esquema = producto.EsquemaImpuesto;
        }

        /// <summary>
        /// Unlike the invoice, remission and invoice-return overloads, the quote line gets no
        /// Esquema or Linea.
        /// </summary>
        public static void ConvertTo(ProductoOrdenCompra producto, AltaCotizacionSae_Partida productoCotizacion)
        {
            // Commission always starts at 0. A quote is priced like the invoice it may become.
            productoCotizacion.Comision = 0;
            productoCotizacion.Producto = producto.Clave;
            productoCotizacion.Descripcion = producto.Descripcion;
            productoCotizacion.Ieps = producto.IEPS;
            productoCotizacion.Iva = producto.IVA;
            // Uses the public price when Precios is present; when Precios is null the ?. yields
            // null and ?? falls back to average cost, so Precios null with COSTO_PROM 8.00 gives
            // PrecioUnitario 8.00 while Costo also stays 8.00.
            productoCotizacion.PrecioUnitario = producto.Precios?.PrecioPublico ?? producto.COSTO_PROM;
            productoCotizacion.Costo = producto.COSTO_PROM;
            productoCotizacion.Unidad = producto.Unidad;
            productoCotizacion.Existencia = producto.EXIST;
            productoCotizacion.TipoProd = producto.TipoProducto;
        }

        /// <summary>
        /// Uses the same price rule as the quote (public price, else COSTO_PROM) and the same zero
        /// commission, and also copies the tax scheme Esquema and Linea.
        /// </summary>
        public static void ConvertTo(ProductoOrdenCompra producto, AltaFacturaSae_Partida productoFactura)
        {
            productoFactura.Comision = 0;
            productoFactura.Producto = producto.Clave;
            productoFactura.Descripcion = producto.Descripcion;
            productoFactura.Ieps = producto.IEPS;
            productoFactura.Iva = producto.IVA;
            productoFactura.PrecioUnitario = producto.Precios?.PrecioPublico ?? producto.COSTO_PROM;
            productoFactura.Costo = producto.COSTO_PROM;
            productoFactura.Unidad = producto.Unidad;
            productoFactura.Existencia = producto.EXIST;
            productoFactura.TipoProd = producto.TipoProducto;
            productoFactura.Esquema = producto.EsquemaImpuesto;
            productoFactura.Linea = producto.Linea;
        }

        /// <summary>
        /// A line handed on with only its key and quantity takes the product's data as the line grid gives it to a
        /// typed key (DialogBuscadorProducto.buscarProducto, then ConvertTo), and counts as assigned.
        /// </summary>
        public static void Asignar(DocumentoBaseFactura_Partida partida)
        {
            SelectorProductoController controller = SelectorProductoController.getInstance();
            // Looks the product up by the key already on the line; the line's other product data
            // is then overwritten from this result.
            ProductoOrdenCompra producto = controller.getProducto(partida.Producto);
            // Prices must be attached before ConvertTo, because the sale overloads read Precios
            // for PrecioUnitario and would otherwise fall back to COSTO_PROM without any error.
            producto.Precios = controller.setPrecios(partida.Producto);
            // The dynamic cast defers overload choice to run time, so the ConvertTo matching
            // partida's actual type runs; a runtime type with no matching overload throws
            // RuntimeBinderException.
            ConvertTo(producto, (dynamic)partida);
            // Set only after conversion returns, so an exception in the lookup or conversion
            // leaves IsAssigned unchanged.
            partida.IsAssigned = true;
        }

        /// <summary>
        /// The remission line receives exactly the same field set as the invoice overload above.
        /// </summary>
        public static void ConvertTo(ProductoOrdenCompra producto, AltaFacturaRemisionSae_Partida productoRemision)
        {
            productoRemision.Comision = 0;
            productoRemision.Producto = producto.Clave;
            productoRemision.Descripcion = producto.Descripcion;
            productoRemision.Ieps = producto.IEPS;
            productoRemision.Iva = producto.IVA;
            productoRemision.PrecioUnitario = producto.Precios?.PrecioPublico ?? producto.COSTO_PROM;
            productoRemision.Costo = producto.COSTO_PROM;
            productoRemision.Unidad = producto.Unidad;
            productoRemision.Existencia = producto.EXIST;
            productoRemision.TipoProd = producto.TipoProducto;
            productoRemision.Esquema = producto.EsquemaImpuesto;
            productoRemision.Linea = producto.Linea;
        }

        /// <summary>
        /// The invoice-return line is also identical to the invoice overload, including the
        /// public-price fallback and zero commission.
        /// </summary>
        public static void ConvertTo(ProductoOrdenCompra producto, AltaFacturaDevolucionSae_Partida productoDevolucion)
        {
            productoDevolucion.Comision = 0;
            productoDevolucion.Producto = producto.Clave;
            productoDevolucion.Descripcion = producto.Descripcion;
            productoDevolucion.Ieps = producto.IEPS;
            productoDevolucion.Iva = producto.IVA;
            productoDevolucion.PrecioUnitario = producto.Precios?.PrecioPublico ?? producto.COSTO_PROM;
            productoDevolucion.Costo = producto.COSTO_PROM;
            productoDevolucion.Unidad = producto.Unidad;
            productoDevolucion.Existencia = producto.EXIST;
            productoDevolucion.TipoProd = producto.TipoProducto;
            productoDevolucion.Esquema = producto.EsquemaImpuesto;
            productoDevolucion.Linea = producto.Linea;
        }
    }
}

/*
 * Groups a purchase order's header, note and product list, and works out its totals from the
 * products each time they are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Model.Entities
{
    /// <summary>
    /// A phase I purchase order: the header, its products and note, and the totals worked out from the products.
    /// </summary>
    public class OrdenCompra
    {
        public int Folio { get; set; }
        public int NumeroAlmacen { get; set; }
        public DateTime Fecha { get; set; }
        public string ClaveProveedor { get; set; }
        public Proveedor Proveedor { get; set; }
        public float Descuento { get; set; }
        public string RefProveedor { get; set; }
        public string Entrega { get; set; }
        public Observacion Observacion { get; set; } = new Observacion();
        /// <summary>
        /// Starts empty, so the sums give 0 before any product is added.
        /// </summary>
        public List<ProductoOrdenCompra> Productos { get; set; } = new List<ProductoOrdenCompra>();

        public float Subtotal => Productos.Sum(p => p.Subtotal);
        public float TotalDescuento => Productos.Sum(p => p.TotalDescuento);
        public float TotalIeps => Productos.Sum(p => p.TotalIeps);
        public float TotalIva => Productos.Sum(p => p.TotalIva);
        /// <summary>
        /// The total is built only from the products' own amounts; the header's Descuento does not
        /// enter it.
        /// </summary>
        public float CalculoTotal => Subtotal - TotalDescuento + TotalIeps + TotalIva;
    }
}

/*
 * Wraps one purchase-order product line and its parent order for display. At construction it
 * copies the line's values into fields, and each setter raises PropertyChanged only when the new
 * value differs from the stored one. The setters change only these copies; this code never writes
 * them back to ProductoOrdenCompra or Parent. The constructor writes the fields directly, so
 * building the object raises no notifications.
 */
using Model.Entities;
using System;
using System.ComponentModel;

namespace Sylania.ViewModel
{
    using ProductoOrdenCompra = Model.Entities.ProductoOrdenCompra;
    public class VMProductoCompraSae
        : INotifyPropertyChanged
    {
        #region Campos

        float cantidad;

        string producto;

        string unidad;

        /// <summary>
        /// Holds the line's total discount amount, copied from TotalDescuento.
        /// </summary>
        float descuento;

        float iva;

        float ieps;

        float costoPorUnidad;

        /// <summary>
        /// Holds the line's subtotal, copied from Subtotal.
        /// </summary>
        float totalPartida;

        /// <summary>
        /// Holds the product's Folio, exposed as OrdenCompra.
        /// </summary>
        int ordenCompra;

        /// <summary>
        /// Holds the parent order's supplier reference, copied from RefProveedor.
        /// </summary>
        string pedido;

        #endregion Campos

        #region Propiedades

        public OrdenCompra Parent { get; set; }

        public ProductoOrdenCompra ProductoOrdenCompra { get; set; }

        /// <summary>
        /// Assigning the value already stored raises no event; floats are compared exactly.
        /// </summary>
        public float Cantidad
        {
            get
            {
                return cantidad;
            }
            set
            {
                if (value != cantidad)
                {
                    cantidad = value;
                    notify("Cantidad");
                }
            }
        }

        public string Producto
        {
            get
            {
                return producto;
            }
            set
            {
                if (value != producto)
                {
                    producto = value;
                    notify("Producto");
                }
            }
        }

        public string Unidad
        {
            get
            {
                return unidad;
            }
            set
            {
                if (value != unidad)
                {
                    unidad = value;
                    notify("Unidad");
                }
            }
        }

        public float Descuento
        {
            get
            {
                return descuento;
            }
            set
            {
                if (value != descuento)
                {
                    descuento = value;
                    notify("Descuento");
                }
            }
        }

        public float Iva
        {
            get
            {
                return iva;
            }
            set
            {
                if (value != iva)
                {
                    iva = value;
                    notify("Iva");
                }
            }
        }

        public float Ieps
        {
            get
            {
                return ieps;
            }
            set
            {
                if (value != ieps)
                {
                    ieps = value;
                    notify("Ieps");
                }
            }
        }

        public float CostoPorUnidad
        {
            get
            {
                return costoPorUnidad;
            }
            set
            {
                if (value != costoPorUnidad)
                {
                    costoPorUnidad = value;
                    notify("CostoPorUnidad");
                }
            }
        }

        public float TotalPartida
        {
            get
            {
                return totalPartida;
            }
            set
            {
                if (value != totalPartida)
                {
                    totalPartida = value;
                    notify("TotalPartida");
                }
            }
        }

        public int OrdenCompra
        {
            get
            {
                return ordenCompra;
            }
            set
            {
                if (value != ordenCompra)
                {
                    ordenCompra = value;
                    notify("OrdenCompra");
                }
            }
        }
        public String Pedido
        {
            get
            {
                return pedido;
            }
            set
            {
                if (value != pedido)
                {
                    pedido = value;
                    notify("Pedido");
                }
            }
        }

        #endregion Propiedades

        #region Constructor

        /// <summary>
        /// Both arguments are dereferenced, so neither may be null. The field mapping sets
        /// Descuento from TotalDescuento, TotalPartida from Subtotal, OrdenCompra from Folio and
        /// Pedido from the parent's RefProveedor.
        /// </summary>
        public VMProductoCompraSae(ProductoOrdenCompra producto, OrdenCompra orden)
        {
            Parent = orden;
            ProductoOrdenCompra = producto;

            cantidad = producto.Cantidad;
            this.producto = producto.Clave;
            unidad = producto.Unidad;
            descuento = producto.TotalDescuento;
            iva = producto.IVA;
            ieps = producto.IEPS;
            costoPorUnidad = producto.CostoPorUnidad;
            totalPartida = producto.Subtotal;
            ordenCompra = producto.Folio;
            pedido = orden.RefProveedor;
        }

        #endregion Constructor

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when a handler is attached, and the name passed must match a
        /// property name for bindings to refresh.
        /// </summary>
        public void notify(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion INotifyPropertyChanged
    }
}

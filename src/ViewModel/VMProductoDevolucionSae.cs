/*
 * Wraps one line of a purchase, a PAR_COMPC, together with its header COMPC for display, copying
 * raw column values into properties that raise change notifications. Each setter raises
 * PropertyChanged only when the value differs, and it changes only the copy; this code never
 * writes back to ProductoCompra or Parent. The constructor writes the fields directly, so building
 * the object raises no notifications.
 */
using Model.Entities;
using System.ComponentModel;

namespace Sylania.ViewModel
{
    public class VMProductoDevolucionSae
        : INotifyPropertyChanged
    {
        #region Campos

        /// <summary>
        /// Copied from CANT.
        /// </summary>
        float cantidad;

        string producto;

        string unidad;

        float descuento;

        /// <summary>
        /// Copied from column IMPU4.
        /// </summary>
        float iva;

        /// <summary>
        /// Copied from column IMPU1.
        /// </summary>
        float ieps;

        float costoPorUnidad;

        /// <summary>
        /// Copied from TOT_PARTIDA.
        /// </summary>
        float totalPartida;

        /// <summary>
        /// Holds the header's CVE_DOC.
        /// </summary>
        string compra;

        /// <summary>
        /// Not assigned by the constructor, so it stays null until the Pedido setter is used.
        /// </summary>
        string pedido;

        #endregion Campos

        #region Propiedades

        public COMPC Parent { get; set; }

        public PAR_COMPC ProductoCompra { get; set; }

        /// <summary>
        /// Setting the value already stored raises nothing; floats are compared exactly.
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

        public string Compra
        {
            get
            {
                return compra;
            }
            set
            {
                if (value != compra)
                {
                    compra = value;
                    notify("Compra");
                }
            }
        }
        public string Pedido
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
        /// Both arguments are dereferenced, so neither may be null. The fields take the raw
        /// columns: quantity from CANT, key from CVE_ART, unit from UNI_VENTA, discount from DESCU
        /// and cost from COST.
        /// </summary>
        public VMProductoDevolucionSae(PAR_COMPC producto, COMPC compra)
        {
            Parent = compra;
            ProductoCompra = producto;

            cantidad = producto.CANT;
            this.producto = producto.CVE_ART;
            unidad = producto.UNI_VENTA;
            descuento = producto.DESCU;
            iva = producto.IMPU4;
            ieps = producto.IMPU1;
            costoPorUnidad = producto.COST;
            totalPartida = producto.TOT_PARTIDA;
            this.compra = compra.CVE_DOC;
        }

        #endregion Constructor

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when a handler is attached.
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

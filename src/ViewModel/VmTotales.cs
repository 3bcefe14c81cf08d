/*
 * Takes a snapshot of a purchase order's totals at construction; the private setters keep these
 * values from changing afterward.
 */
using Model.Entities;

namespace Sylania.ViewModel
{
    public class VmTotales
    {

        #region Propiedades

        public float Subtotal { get; private set; }

        public float Descuento { get; private set; }

        public float TotalIva { get; private set; }

        public float TotalIeps { get; private set; }

        public float Total { get; private set; }

        #endregion


        #region Constructor

        public VmTotales(OrdenCompra ordenCompra)
        {
            // These zeros are overwritten at once. Total comes from the order's CalculoTotal and
            // is not summed here.
            Subtotal = 0;
            Descuento = 0;
            TotalIva = 0;
            TotalIeps = 0;
            Total = 0;

            Subtotal = ordenCompra.Subtotal;
            Descuento = ordenCompra.TotalDescuento;
            TotalIva = ordenCompra.TotalIva;
            TotalIeps = ordenCompra.TotalIeps;
            Total = ordenCompra.CalculoTotal;
        }

        #endregion
    }
}

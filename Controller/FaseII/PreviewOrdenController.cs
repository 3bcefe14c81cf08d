/*
 * For one pre-order row, reads the product's outgoing quantity in the period and its current stock
 * in three fixed warehouses, then stores them on the row. It then sets each suggested quantity
 * from those values. The row is changed in place and nothing is returned.
 */
using Model.Concrete;
using Model.Entities;
using System;

namespace Controller.FaseII
{
    /// <summary>
    /// The pre-order's suggestion: for each branch, what went out of its warehouse in the period less what it still
    /// has, never below zero.
    /// </summary>
    public class PreviewOrdenController
    {
        private static readonly PreviewOrdenController instance = new PreviewOrdenController();

        public static PreviewOrdenController getInstance() => instance;

        public void setDatosPreOrden(PreOrdenFenix registro, DateTime from, DateTime to)
        {
            var inventario = new SqlInventarioSaeRepository();
            registro.VentasCM = inventario.getSalidas(registro.Producto, PreOrdenFenix.ALMACEN_CM, from, to);
            registro.VentasCB = inventario.getSalidas(registro.Producto, PreOrdenFenix.ALMACEN_CB, from, to);
            registro.VentasFM = inventario.getSalidas(registro.Producto, PreOrdenFenix.ALMACEN_FM, from, to);
            registro.ExistenciaCM = inventario.getExistencia(registro.Producto, PreOrdenFenix.ALMACEN_CM);
            registro.ExistenciaCB = inventario.getExistencia(registro.Producto, PreOrdenFenix.ALMACEN_CB);
            registro.ExistenciaFM = inventario.getExistencia(registro.Producto, PreOrdenFenix.ALMACEN_FM);
            // Runs after all six reads because it uses the stored values. A negative difference
            // clamps to zero: 10 out with 4 in stock suggests 6, while 3 out with 8 in stock
            // suggests 0.
            registro.CantidadCM = Math.Max(0, registro.VentasCM - registro.ExistenciaCM);
            registro.CantidadCB = Math.Max(0, registro.VentasCB - registro.ExistenciaCB);
            registro.CantidadFM = Math.Max(0, registro.VentasFM - registro.ExistenciaFM);
        }
    }
}

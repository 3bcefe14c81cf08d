/*
 * Turns a pre-order selection into purchase order forms and totals, one of each per supplier.
 * PreOrden holds the selected records. createFormOrdenes groups them by supplier, matches each
 * record to ListaInicialMultialmacen by product key, and hands the matched rows to an adapter that
 * builds order lines for the pre-order's warehouse. createSubtotales sums the same records per
 * supplier. quitarPartidasEnCero prunes zero-quantity records, so calling it first keeps those
 * records out of both results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Controller.FaseII;
using Sylania.Multialmacen;
using Sylania.CatalogoCompras;
using Model.Entities;

namespace Sylania.ViewModel
{
    public class VMAsistentePreOrden
    {
        /// <summary>
        /// Must be filled before createFormOrdenes, since every order's lines come from joining
        /// against this list.
        /// </summary>
        public List<RegistroReporteMultialmacen> ListaInicialMultialmacen { get; internal set; }
        public VMPreOrdenCompra PreOrden { get; set; }
        

        public VMAsistentePreOrden()
        {
            PreOrden = new VMPreOrdenCompra();            
        }

        public List<UCFormOrdenCompra> createFormOrdenes()
        {            
            // One form per distinct supplier key, in the order each key first appears among the
            // selected records.
            List<string> proveedores = (from r in PreOrden.RegistrosSeleccionados
                                       select r.ProveedorSeleccionado).Distinct().ToList();
            List<UCFormOrdenCompra> ordenes = new List<UCFormOrdenCompra>();
            OrdenComprasController ctrl = OrdenComprasController.getInstance();
            AdaptersProductosToModulos adaptador = new AdaptersProductosToModulos();
            foreach (var claveProveedor in proveedores)
            {
                UCFormOrdenCompra formOrdenCompra = new UCFormOrdenCompra(ctrl, true);
                Model.Entities.Proveedor proveedor = ctrl.getProveedor(claveProveedor);
                // This is an inner join on Producto = CVE_ART, so selected records with no match
                // in the initial list produce no line. The selector writes quantity and price into
                // the shared list entries themselves, so those entries keep the last values
                // written.
                var productosMultialmacen = PreOrden.RegistrosSeleccionados.Where(r => r.ProveedorSeleccionado.Equals(claveProveedor))
                                             .Join(ListaInicialMultialmacen,
                                                rM => rM.Producto,
                                                l => l.CVE_ART,
                                                (rM, l) =>
                                                {
                                                    l.Cantidad = rM.CompraSugeridaTotalPZ;
                                                    l.PrecioSeleccionado = rM.PrecioSeleccionado;
                                                    return l;
                                                }).ToList();
                formOrdenCompra.PartidasOrdenDefault = adaptador.createProducts_OrdenCompra(productosMultialmacen, PreOrden.NumeroAlmacen);
                formOrdenCompra.ProveedorDefault = proveedor;
                ordenes.Add(formOrdenCompra);
            }
            return ordenes;
        }

        public List<SubtotalPorProveedor> createSubtotales()
        {
            List<SubtotalPorProveedor> vmSubtotales = new List<SubtotalPorProveedor>();
            var grupos = PreOrden.RegistrosSeleccionados.GroupBy(r => r.ProveedorSeleccionado);
            SubtotalPorProveedor subtotal;
            foreach (var gProveedor in grupos)
            {
                subtotal = new SubtotalPorProveedor();
                subtotal.NumeroProductos = gProveedor.Count();
                subtotal.Proveedor = gProveedor.Key;
                // Subtotal is the amount before discount and Descuento is what the discounted
                // totals take off. For example, records of 10×5 and 4×2.5 give 60, and discounted
                // totals of 54 leave a Descuento of 6.
                subtotal.Subtotal = gProveedor.Sum(g => (g.TotalCantidad * g.PrecioSeleccionado));
                subtotal.Total = gProveedor.Sum(g=> g.TotalConDescuentoG);
                subtotal.Descuento = subtotal.Subtotal - subtotal.Total;
                vmSubtotales.Add(subtotal);
            }
            return vmSubtotales;
        }

        public void quitarPartidasEnCero()
        {
            // The zero rows are copied to a list first so that removal doesn't alter the
            // collection being enumerated.
            List<PreOrdenFenix> registrosCero = PreOrden.RegistrosSeleccionados.Where(r => r.TotalCantidad == 0).ToList();
            foreach(var registro in registrosCero)
            {
                PreOrden.RegistrosSeleccionados.Remove(registro);
            }
        }

        public List<ResultSaveOrdenCompra> ResultOrdenes { get; set; }
    }
}

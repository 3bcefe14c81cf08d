/*
 * Tests two routes into a goods distribution. In the first, pre-order rows become distribution
 * lines for the first row's supplier and are saved and read back. In the second, the link dialog's
 * controller lists a supplier's open purchase orders and turns the chosen order's lines into
 * distribution lines.
 */
using Controller.FaseII;
using Model.Concrete;
using Model.Entities;
using Sylania.CatalogoFacturacion;
using Sylania.ViewModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The distribution made from the pre-order, and the dialog that links a distribution to purchase orders.</summary>
    public class ReparticionDesdePreOrdenTests
    {
        [Fact]
        public void PreOrderRowsBecomeADistributionOfTheFirstRowsSupplier()
        {
            ComprasDb.proveedorConProductos("P36R", "T36R1");
            var controller = ReparticionMercanciaController.getInstance();
            // The row sets the CM and FM quantities only, so CB stays at 0 on the saved line.
            var filas = new ObservableCollection<PreOrdenFenix>
            {
                new PreOrdenFenix { Producto = "T36R1", Descripcion = "Producto T36R1", Proveedor1 = "P36R", UltimoCostoPorUnidad = 10, CantidadCM = 4, CantidadFM = 2 }
            };

            // PageReparticionMercancia_Loaded: one line a row, the supplier of the first row; an unknown key gives none.
            var vm = VMReparticionMercancia.create();
            // getFrom makes one distribution line from each pre-order row.
            vm.ReparticionMercancia.Partidas = new ObservableCollection<AltaReparticionMercancia_Producto>(filas.Select(AltaReparticionMercancia_Producto.getFrom));
            // The supplier is looked up with the first row's selected supplier key, and the saved
            // distribution records it as P36R.
            vm.addProveedor(controller.getProveedor(filas.First().ProveedorSeleccionado));
            Assert.Null(controller.getProveedor("NO-P36R"));
            Assert.DoesNotContain(vm.ReparticionMercancia.Partidas, p => !p.IsAssigned || p.CantidadTotal == 0);   // nothing for the form to drop

            // The controller's log is the assertion message, so a failed save shows why.
            Assert.True(controller.save(vm.ReparticionMercancia), controller.getLog());
            AltaReparticionMercancia_Producto linea = controller.getPartidasBy(vm.ReparticionMercancia.Folio).Single();
            Assert.Equal(("T36R1", 10f, 4f, 0f, 2f), (linea.Producto, linea.UltimoCostoPorUnidad, linea.CantidadCM, linea.CantidadCB, linea.CantidadFM));
            Assert.Equal("P36R", controller.getAll().Single(r => r.Folio == vm.ReparticionMercancia.Folio).Proveedor);
        }

        [Fact]
        public void LinkDialogListsTheOpenOrdersOfASupplierAndTheLinesOfTheChosenOne()
        {
            ComprasDb.proveedorConProductos("P43E", "T43E1", "T43E2");
            // Two orders are ORIGINAL and one is CANCELADA; ON CONFLICT DO NOTHING lets the test
            // run again on the same data.
            ComprasDb.scalar("INSERT INTO COMPO (CVE_DOC, CVE_CLPV, NUM_ALMA, ESTATUS) VALUES ('904301', 'P43E', 1, 'ORIGINAL'), ('904302', 'P43E', 1, 'ORIGINAL'), " +
                "('904303', 'P43E', 1, 'CANCELADA') ON CONFLICT DO NOTHING");
            // Order 904301 has 6 and 1 pieces still to receive (PXR), 904302 has none, and the
            // cancelled 904303 has 5.
            ComprasDb.scalar("INSERT INTO PAR_COMPO (CVE_DOC, NUM_PAR, CVE_ART, CANT, PXR, COST) VALUES ('904301', 1, 'T43E1', 6, 6, 10), ('904301', 2, 'T43E2', 4, 1, 12), " +
                "('904302', 1, 'T43E1', 5, 0, 10), ('904303', 1, 'T43E1', 5, 5, 10) ON CONFLICT DO NOTHING");
            var controller = new EnlaceDocumentosReparticionMercanciaController(new SqlProveedorRepository(), new SqlOrdenCompraRepository(null));

            // loadDocuments: an unknown key loads nothing; a known one lists its orders with something still to receive.
            Assert.False(controller.existProveedor("NO-P43E"));
            Assert.True(controller.existProveedor("P43E"));
            List<OrdenCompra> ordenes = controller.getDocumentosPorProveedor(controller.getProveedor("P43E").Clave);
            // Only 904301 is listed: 904302 has nothing left to receive, and 904303 is cancelled.
            OrdenCompra orden = Assert.Single(ordenes);
            Assert.Equal(904301, orden.Folio);

            // btnAceptar_Click: the lines of the chosen order, each made a distribution line as a picked product is.
            orden.Productos = controller.getProductosBy(orden.Folio.ToString());
            Assert.Equal(new[] { 6f, 1f }, orden.Productos.Select(p => p.PXR));
            var lineas = orden.Productos.Select(p =>
            {
                var linea = new AltaReparticionMercancia_Producto();
                // ConvertTo copies the order line's key, description and cost onto the new
                // distribution line.
                AdapterProductoOrdenCompra.ConvertTo(p, linea);
                return linea;
            }).ToList();
            Assert.Equal(new[] { ("T43E1", "Producto T43E1", 10f), ("T43E2", "Producto T43E2", 12f) },
                lineas.Select(l => (l.Producto, l.Descripcion, l.UltimoCostoPorUnidad)));
        }
    }
}

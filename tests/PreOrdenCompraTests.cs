/*
 * Tests the pre-order wizard from start to end. Sales movements and stock are seeded for two
 * suppliers' products, and the multi-warehouse report rows are turned into pre-order rows. Each
 * row is worked out for March 2020, and one order per selected supplier is built through the
 * adapter with cascade discounts. All the orders are saved through MultiOrdenComprasController,
 * and the test checks the stored orders, a line's discount and total, and the printed PDF.
 */
using Controller.FaseII;
using Model.Entities;
using Sylania.Multialmacen;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The pre-order wizard, through PreviewOrdenController and MultiOrdenComprasController as its pages use them.</summary>
    public class PreOrdenCompraTests
    {
        [Fact]
        public void WizardSuggestsQuantitiesAndSavesOneOrderPerSupplier()
        {
            ComprasDb.proveedorConProductos("P36A", "T36IVA");
            ComprasDb.proveedorConProductos("P36B", "T36B");
            // The period is all of March 2020, up to its last second, so the April movement below
            // is left out.
            DateTime desde = new DateTime(2020, 3, 1), hasta = new DateTime(2020, 3, 31, 23, 59, 59);
            ComprasDb.scalar("DELETE FROM MINVE WHERE CVE_ART IN ('T36IVA', 'T36B')");
            // T36IVA has outputs of 12 in warehouse 16 and 3 in warehouse 23 during March; T36B
            // has 4 in warehouse 26.
            ComprasDb.scalar("INSERT INTO MINVE (CVE_ART, ALMACEN, CVE_CPTO, CANT, SIGNO, FECHA_DOCU) VALUES " +
                "('T36IVA', 16, 51, 12, -1, '2020-03-10'), ('T36IVA', 23, 51, 3, -1, '2020-03-11'), ('T36IVA', 16, 51, 50, -1, '2020-04-02'), ('T36B', 26, 51, 4, -1, '2020-03-12')");
            // The upsert sets the stock even when the rows already exist, so reruns start from 2
            // and 5.
            ComprasDb.scalar("INSERT INTO MULT (CVE_ART, CVE_ALM, EXIST) VALUES ('T36IVA', 16, 2), ('T36IVA', 23, 5) ON CONFLICT (CVE_ART, CVE_ALM) DO UPDATE SET EXIST = EXCLUDED.EXIST");
            // DashboardReporteMultialmacen: the report's rows become the wizard's rows through the adapter.
            List<RegistroReporteMultialmacen> reporte = ReporteMultialmacenController.getInstance().getAll().Where(r => r.CVE_ART == "T36IVA" || r.CVE_ART == "T36B").ToList();
            var adaptador = new AdaptersProductosToModulos();
            List<PreOrdenFenix> registros = adaptador.createProducts_PreOrdenCompra(reporte).ToList();
            PreOrdenFenix iva = registros.Single(r => r.Producto == "T36IVA"), b = registros.Single(r => r.Producto == "T36B");
            Assert.Equal(("P36A", "CP36A", 16f), (iva.ProveedorSeleccionado, iva.Proveedor2, iva.Iva));

            // PagePreviewOrden: every row is worked out for the formula's period.
            registros.ForEach(r => PreviewOrdenController.getInstance().setDatosPreOrden(r, desde, hasta));
            // The April output of 50 in warehouse 16 is outside the period and does not count.
            Assert.Equal(new[] { 10f, 0f, 0f }, new[] { iva.CantidadCM, iva.CantidadCB, iva.CantidadFM });   // 12 - 2, 3 - 5 -> 0
            // T36B has no stock row, so its whole output of 4 is suggested, at the selected price
            // of 8.
            Assert.Equal((4f, 8f), (b.CompraSugeridaTotalPZ, b.PrecioSeleccionado));

            // VMAsistentePreOrden.createFormOrdenes: one order per supplier, its lines made by the adapter from the report's
            // rows; the user then types the cascade discounts.
            var ordenes = registros.Select(r => r.ProveedorSeleccionado).Distinct().Select(clave =>
            {
                var orden = new AltaOrdenCompraSae { NumeroAlmacen = 1 };
                orden.setProveedor(OrdenComprasController.getInstance().getProveedor(clave));
                // Joining by product key writes the suggested quantity and price into the report
                // rows themselves, which the adapter then turns into order lines.
                var filas = registros.Where(r => r.ProveedorSeleccionado.Equals(clave)).Join(reporte, rM => rM.Producto, l => l.CVE_ART, (rM, l) =>
                {
                    l.Cantidad = rM.CompraSugeridaTotalPZ;
                    l.PrecioSeleccionado = rM.PrecioSeleccionado;
                    return l;
                }).ToList();
                foreach (var partida in adaptador.createProducts_OrdenCompra(filas, 1))
                {
                    (partida.Descuento1, partida.Descuento2) = (10, 10);
                    orden.Partidas.Add(partida);
                }
                return orden;
            }).ToList();

            // The results follow the order of the orders; here the P36B order comes first and the
            // P36A order second.
            List<ResultSaveOrdenCompra> resultados = MultiOrdenComprasController.getInstance().saveAll(ordenes, new Usuario { Name = "sistemas" });

            Assert.Equal(2, resultados.Count);
            Assert.All(resultados, r => Assert.False(r.Fail));
            var ctrl = OrdenComprasController.getInstance();
            COMPO conIva = ctrl.getAll().Single(o => o.CVE_DOC == resultados[1].OrdenConIva.Folio);
            Assert.Equal("P36A", conIva.CVE_CLPV);
            // The P36A order holds only its taxed product, so no untaxed order is made for it.
            Assert.Null(resultados[1].OrdenSinIva);
            PAR_COMPO linea = ctrl.getPartidasBy(resultados[0].OrdenSinIva.Folio).Single();
            Assert.Equal("T36B", linea.CVE_ART);
            Assert.Equal(19f, linea.DESCU, 3);
            // For example, 4 pieces × 8 × 0.81 gives a line total of 25.92.
            Assert.Equal(4 * 8 * 0.81f, linea.TOT_PARTIDA, 3);
            Assert.True(new MultiOrdenComprasController().print(resultados[0].OrdenSinIva, System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Orden36.pdf")));
        }
    }
}

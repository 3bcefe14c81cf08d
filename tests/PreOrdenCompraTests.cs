using Controller.FaseII;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>J36: the pre-order wizard, through PreviewOrdenController and MultiOrdenComprasController as its pages use them.</summary>
    public class PreOrdenCompraTests
    {
        [Fact]
        public void WizardSuggestsQuantitiesAndSavesOneOrderPerSupplier()
        {
            ComprasDb.proveedorConProductos("P36A", "T36IVA");
            ComprasDb.proveedorConProductos("P36B", "T36B");
            DateTime desde = new DateTime(2020, 3, 1), hasta = new DateTime(2020, 3, 31, 23, 59, 59);
            ComprasDb.scalar("DELETE FROM MINVE WHERE CVE_ART IN ('T36IVA', 'T36B')");
            ComprasDb.scalar("INSERT INTO MINVE (CVE_ART, ALMACEN, CVE_CPTO, CANT, SIGNO, FECHA_DOCU) VALUES " +
                "('T36IVA', 16, 51, 12, -1, '2020-03-10'), ('T36IVA', 23, 51, 3, -1, '2020-03-11'), ('T36IVA', 16, 51, 50, -1, '2020-04-02'), ('T36B', 26, 51, 4, -1, '2020-03-12')");
            ComprasDb.scalar("INSERT INTO MULT (CVE_ART, CVE_ALM, EXIST) VALUES ('T36IVA', 16, 2), ('T36IVA', 23, 5) ON CONFLICT (CVE_ART, CVE_ALM) DO UPDATE SET EXIST = EXCLUDED.EXIST");
            var registros = new List<PreOrdenFenix>
            {
                new PreOrdenFenix { Producto = "T36IVA", Proveedor1 = "P36A", UltimoCostoPorUnidad = 10, Iva = 16 },
                new PreOrdenFenix { Producto = "T36B", Proveedor1 = "P36X", ProveedorG = "P36B", PrecioG = 7, UltimoCostoPorUnidad = 9 }
            };

            // PagePreviewOrden: every row is worked out for the formula's period.
            registros.ForEach(r => PreviewOrdenController.getInstance().setDatosPreOrden(r, desde, hasta));
            Assert.Equal(new[] { 10f, 0f, 0f }, new[] { registros[0].CantidadCM, registros[0].CantidadCB, registros[0].CantidadFM });   // 12 - 2, 3 - 5 -> 0
            Assert.Equal(4f, registros[1].CompraSugeridaTotalPZ);
            registros[0].ProveedorSeleccionado = "P36A";
            registros[1].ProveedorSeleccionado = "P36B";
            Assert.Equal(7f, registros[1].PrecioSeleccionado);

            // One order per supplier, with the lines the adapter makes (cascade discounts), saved together.
            var ordenes = registros.GroupBy(r => r.ProveedorSeleccionado).Select(g =>
            {
                var orden = new AltaOrdenCompraSae { NumeroAlmacen = 1 };
                orden.setProveedor(OrdenComprasController.getInstance().getProveedor(g.Key));
                foreach (var r in g)
                    orden.Partidas.Add(new AltaOrdenCompraSae_Partida { Producto = r.Producto, Cantidad = r.CompraSugeridaTotalPZ, CostoPorUnidad = r.PrecioSeleccionado,
                        Iva = r.Iva, NumeroAlmacen = 1, IsAssigned = true, UseDescuentoEnCascada = true, Descuento1 = 10, Descuento2 = 10 });
                return orden;
            }).ToList();

            List<ResultSaveOrdenCompra> resultados = MultiOrdenComprasController.getInstance().saveAll(ordenes, new Usuario { Name = "sistemas" });

            Assert.Equal(2, resultados.Count);
            Assert.All(resultados, r => Assert.False(r.Fail));
            var ctrl = OrdenComprasController.getInstance();
            COMPO conIva = ctrl.getAll().Single(o => o.CVE_DOC == resultados[0].OrdenConIva.Folio);
            Assert.Equal("P36A", conIva.CVE_CLPV);
            Assert.Null(resultados[0].OrdenSinIva);
            PAR_COMPO linea = ctrl.getPartidasBy(resultados[1].OrdenSinIva.Folio).Single();
            Assert.Equal("T36B", linea.CVE_ART);
            Assert.Equal(19f, linea.DESCU, 3);
            Assert.Equal(4 * 7 * 0.81f, linea.TOT_PARTIDA, 3);
            Assert.True(new MultiOrdenComprasController().print(resultados[1].OrdenSinIva, System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Orden36.pdf")));
        }
    }
}

/*
 * Converts multi-warehouse report rows, or preview rows, into the entity lists used by other
 * modules: bulletin products, purchase-order lines, pre-order rows, price-change codes and
 * rotating-inventory records. Most public methods walk their input in order and pass each element
 * to a private per-row builder, so the output has one entry per input row, in the same order. The
 * builders copy properties across one by one. The two order builders share getExistencias to pick
 * the stock column that matches a warehouse number. No state is kept between calls.
 */
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sylania.Multialmacen
{
    public class AdaptersProductosToModulos
    {
        /// <summary>
        /// Builds one assigned bulletin product per report row, in list order; an empty list gives
        /// an empty collection, and a null list throws when the foreach starts.
        /// </summary>
        public ObservableCollection<BoletinUnico_Producto> createProducts_BUP(List<RegistroReporteMultialmacen> registrosSeleccionados, string numeroSucursal)
        {
            ObservableCollection<BoletinUnico_Producto> productos = new ObservableCollection<BoletinUnico_Producto>();
            foreach ( var item in registrosSeleccionados )
            {
                BoletinUnico_Producto producto = createProductoBupFrom( item, numeroSucursal );
                productos.Add( producto );
            }
            return productos;
        }

        /// <summary>
        /// Overload for preview rows; unlike the report-row path, the products it builds also carry
        /// prices taken from the preview.
        /// </summary>
        public ObservableCollection<BoletinUnico_Producto> createProducts_BUP( List<BupVistaPrevia> registrosSeleccionados, string numeroSucursal )
        {
            ObservableCollection<BoletinUnico_Producto> productos = new ObservableCollection<BoletinUnico_Producto>();
            foreach ( var item in registrosSeleccionados )
            {
                BoletinUnico_Producto producto = createProductoBupFrom( item, numeroSucursal );
                productos.Add( producto );
            }
            return productos;
        }

        private BoletinUnico_Producto createProductoBupFrom( BupVistaPrevia item, string numeroSucursal )
        {
            // Start and end dates each read DateTime.Now separately, and IsAssigned starts true;
            // PrecioNormal comes from the preview's Precio, and Preciaso is copied as is.
            BoletinUnico_Producto producto = new BoletinUnico_Producto()
            {
                CVE_ART = item.CVE_ART,
                DESCR = item.DESCR,
                FechaInicio = DateTime.Now,
                FechaFin = DateTime.Now,
                IsAssigned = true,
                Preciaso = item.Preciaso,
                PrecioNormal = item.Precio
            };

            return producto;
        }


        private BoletinUnico_Producto createProductoBupFrom( RegistroReporteMultialmacen item, string numeroSucursal )
        {
            // Same fields as the preview builder but with no prices, so the product's price
            // properties keep their defaults.
            BoletinUnico_Producto producto = new BoletinUnico_Producto()
            {
                CVE_ART = item.CVE_ART,
                DESCR = item.DESCR,
                FechaInicio = DateTime.Now,
                FechaFin = DateTime.Now,
                IsAssigned = true,
            };

            return producto;
        }

        /// <summary>
        /// Every line gets the same warehouse number, and that number also picks the stock column
        /// each line reports through getExistencias.
        /// </summary>
        public ObservableCollection<AltaOrdenCompraSae_Partida> createProducts_OrdenCompra( List<RegistroReporteMultialmacen> registros, int numeroAlmacen )
        {
            ObservableCollection<AltaOrdenCompraSae_Partida> products = new ObservableCollection<AltaOrdenCompraSae_Partida>();
            foreach ( var item in registros )
            {
                AltaOrdenCompraSae_Partida product = createProductoOrdenCompraFrom( item, numeroAlmacen );
                products.Add( product );
            }
            return products;
        }

        /// <summary>
        /// Takes no warehouse parameter; each pre-order row instead carries stock for the three
        /// warehouses named by PreOrdenFenix constants.
        /// </summary>
        public ObservableCollection<PreOrdenFenix> createProducts_PreOrdenCompra( List<RegistroReporteMultialmacen> registros)
        {
            ObservableCollection<PreOrdenFenix> products = new ObservableCollection<PreOrdenFenix>();
            foreach ( var item in registros )
            {
                PreOrdenFenix product = createProductoPreOrdenCompraFrom( item );
                products.Add( product );
            }
            return products;
        }


        private AltaOrdenCompraSae_Partida createProductoOrdenCompraFrom( RegistroReporteMultialmacen item, int numeroAlmacen )
        {
            // CostoPorUnidad takes PrecioSeleccionado while PrecioUnitario takes Precio, so the
            // two can differ on the same line; cascade discount is switched on for every line.
            AltaOrdenCompraSae_Partida producto = new AltaOrdenCompraSae_Partida()
            {
                Producto = item.CVE_ART,
                Descripcion = item.DESCR,
                CostoPorUnidad = item.PrecioSeleccionado,
                PrecioUnitario = item.Precio,
                CostoPromedio = item.COSTO_PROM,
                UnidadMedida = item.UNI_MED,
                IsAssigned = true,
                Esquema = item.CVE_ESQIMPU,               
                Iva = item.IVA,
                Ieps = item.IEPS,
                NumeroAlmacen = numeroAlmacen,
                TipoProducto = item.TIPO_ELE,
                Existencia = getExistencias( item, numeroAlmacen ),
                Cantidad = item.Cantidad,
                UseDescuentoEnCascada = true
            };

            return producto;
        }


        private PreOrdenFenix createProductoPreOrdenCompraFrom( RegistroReporteMultialmacen item)
        {
            // The two supplier fields get the supplier name and the category name, and the last
            // unit cost is filled from the average cost COSTO_PROM.
            PreOrdenFenix po = new PreOrdenFenix()
            {
                Producto = item.CVE_ART,
                Descripcion = item.DESCR,
                UltimoCostoPorUnidad = item.COSTO_PROM,
                UnidadEmpaque = item.UNI_EMP,
                LineaProducto = item.LIN_PROD,
                Proveedor1 = item.NombreProveedor,
                Proveedor2 = item.NombreCategoria,
                Iva = item.IVA,
                Ieps = item.IEPS,
                ExistenciaCM = getExistencias(item, PreOrdenFenix.ALMACEN_CM),
                ExistenciaCB = getExistencias( item, PreOrdenFenix.ALMACEN_CB ),
                ExistenciaFM = getExistencias( item, PreOrdenFenix.ALMACEN_FM )
            };

            return po;
        }

        /// <summary>
        /// Maps warehouse 1 to 4 onto EXIST01 to EXIST04; any other number, such as 0 or 5, matches
        /// no case and returns 0, so an unknown warehouse reads as zero stock rather than failing.
        /// </summary>
        private float getExistencias(RegistroReporteMultialmacen item, int numeroAlmacen )
        {
            // This default is the value returned when no case matches.
            var exist = 0f;
            switch ( numeroAlmacen )
            {
                case 1:
                    exist = item.EXIST01;
                    break;

                case 2:
                    exist = item.EXIST02;
                    break;

                case 3:
                    exist = item.EXIST03;
                    break;

                case 4:
                    exist = item.EXIST04;
                    break;
            }
            return exist;
        }

        /// <summary>
        /// Only the article code is copied; every other CodigoPrecio property keeps its default.
        /// </summary>
        public List<CodigoPrecio> createProducts_CambiosPrecio(List<RegistroReporteMultialmacen> registros)
        {
            List<CodigoPrecio> productos = registros.Select( r => new CodigoPrecio() { CVE_ART = r.CVE_ART } ).ToList();
            return productos;
        }

        /// <summary>
        /// One rotating-inventory record per row, in input order.
        /// </summary>
        public List<Model.Entities.InventarioRotativo> createProducts_InventarioRotativo( List<RegistroReporteMultialmacen> registros )
        {
            List<Model.Entities.InventarioRotativo> productos = registros.Select( r => createProductoInventarioRotativo( r ) ).ToList();
            return productos;
        }

        private Model.Entities.InventarioRotativo createProductoInventarioRotativo( RegistroReporteMultialmacen registro )
        {
            // Supplier fields take codes here (CVE_PROV, CVE_PROVCAT), unlike the pre-order
            // builder, which uses names; FISICO starts null, so no physical count is recorded yet.
            Model.Entities.InventarioRotativo producto = new Model.Entities.InventarioRotativo()
            {
                CVE_ART = registro.CVE_ART,
                DESCR = registro.DESCR,
                UNI_EMP = registro.UNI_EMP,
                LIN_PROD = registro.LIN_PROD,
                DD = registro.DD,
                PROV1 = registro.CVE_PROV,            
                PROV2 = registro.CVE_PROVCAT,
                EXIST = registro.EXIST,
                ULT_COSTO = registro.ULT_COSTO,
                FISICO = null
            };

            return producto;
        }
    }
}

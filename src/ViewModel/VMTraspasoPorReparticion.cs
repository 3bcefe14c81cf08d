/*
 * Turns a merchandise distribution into three outbound inventory transfers, one per branch
 * warehouse (CM, CB, FM), each with one line per distributed product in the distribution's order.
 * The constructor builds the three documents and stamps their headers. setPartidasFromReparticion
 * then joins them into one editable row per product, and copyDatosPartidas pushes the row values
 * back into the three documents. Both later steps match lines purely by position, so the three
 * documents and the row list must keep the same count and order as reparticion.Partidas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model.Entities;
using System.Collections.ObjectModel;
namespace Sylania.ViewModel
{
    public class VMTraspasoPorReparticion
    {
        /// <summary>
        /// Source distribution, read by the constructor and by setPartidasFromReparticion.
        /// </summary>
        private AltaReparticionMercancia reparticion;

        public VMTraspasoPorReparticion(AltaReparticionMercancia reparticion)
        {
            this.reparticion = reparticion;
            traspasoCM = new AltaTraspasoSae();
            // Each call walks reparticion.Partidas afresh, so the three documents get the same
            // products in the same order and differ only in quantity.
            traspasoCM.Partidas = getPartidasPorSucursal(PreOrdenFenix.ALMACEN_CM);
            traspasoCB = new AltaTraspasoSae();
            traspasoCB.Partidas = getPartidasPorSucursal(PreOrdenFenix.ALMACEN_CB);
            traspasoFM = new AltaTraspasoSae();
            traspasoFM.Partidas = getPartidasPorSucursal(PreOrdenFenix.ALMACEN_FM);            

            setDatosSalida();
        }

        /// <summary>
        /// Gives each of the three documents the same outbound header, with the same values that
        /// VMTraspasoSae.createSalida uses.
        /// </summary>
        private void setDatosSalida()
        {
            //CM
            traspasoCM.TipoDocumento = "Salida";
            traspasoCM.Tipo = "Mov. al inventario";
            traspasoCM.Numero = 58;
            traspasoCM.Descripcion = "Salida x traspaso";

            //CB
            traspasoCB.TipoDocumento = "Salida";
            traspasoCB.Tipo = "Mov. al inventario";
            traspasoCB.Numero = 58;
            traspasoCB.Descripcion = "Salida x traspaso";

            //FM
            traspasoFM.TipoDocumento = "Salida";
            traspasoFM.Tipo = "Mov. al inventario";
            traspasoFM.Numero = 58;
            traspasoFM.Descripcion = "Salida x traspaso";
        }

        /// <summary>
        /// Builds the merged rows: row c takes its product from CM's line c and its quantities from
        /// line c of each branch document. The row count follows reparticion.Partidas, so if that
        /// list has grown since construction, ElementAt throws.
        /// </summary>
        public void setPartidasFromReparticion()
        {
            Partidas = new List<AltaTraspasoSae_PartidaReparticion>();
            int c = 0;
            foreach (AltaReparticionMercancia_Producto producto in reparticion.Partidas)
            {
                AltaTraspasoSae_PartidaReparticion pXReparticion = new AltaTraspasoSae_PartidaReparticion();
                pXReparticion.Producto = traspasoCM.Partidas.ElementAt(c).Producto;
                pXReparticion.CantidadCM = traspasoCM.Partidas.ElementAt(c).Cantidad;
                pXReparticion.CantidadCB = traspasoCB.Partidas.ElementAt(c).Cantidad;
                pXReparticion.CantidadFM = traspasoFM.Partidas.ElementAt(c).Cantidad;
                Partidas.Add(pXReparticion);
                c++;
            }
        }

        public void copyDatosPartidas()
        {
            // Partidas must already have been built by setPartidasFromReparticion; while it is
            // null, this loop throws.
            foreach (AltaTraspasoSae_PartidaReparticion pXReparticion in Partidas)
            {
                // The branch lines were built in the same order as the merged rows, so the line
                // is found by position (the quantity may have been edited in the merged row).
                int indice = Partidas.IndexOf(pXReparticion);
                AltaTraspasoSae_Partida partidaCM = traspasoCM.Partidas.ElementAt(indice);
                AltaTraspasoSae_Partida partidaCB = traspasoCB.Partidas.ElementAt(indice);
                AltaTraspasoSae_Partida partidaFM = traspasoFM.Partidas.ElementAt(indice);

                // The descriptive fields are the same for all three branches, so one merged row
                // feeds all three lines.
                copyDatosPartida(partidaCM, pXReparticion);
                copyDatosPartida(partidaCB, pXReparticion);
                copyDatosPartida(partidaFM, pXReparticion);

                // The quantities edited in the merged row are written back after the copy.
                partidaCM.Cantidad = pXReparticion.CantidadCM;
                partidaCB.Cantidad = pXReparticion.CantidadCB;
                partidaFM.Cantidad = pXReparticion.CantidadFM;
            }
        }

        /// <summary>
        /// Copies the merged row's description, cost, stock, type, units, department and price onto
        /// one branch line; Producto and Cantidad are not touched here.
        /// </summary>
        private void copyDatosPartida(AltaTraspasoSae_Partida partida, AltaTraspasoSae_PartidaReparticion pXReparticion)
        {
            partida.Descripcion = pXReparticion.Descripcion;
            partida.CostoPorUnidad = pXReparticion.CostoPorUnidad;
            partida.Existencia = pXReparticion.Existencia;
            partida.TipoProducto = pXReparticion.TipoProducto;
            partida.UnidadMedida = pXReparticion.UnidadMedida;
            partida.UnidadEmpaque = pXReparticion.UnidadEmpaque;
            partida.Departamento = pXReparticion.Departamento;
            partida.Precio = pXReparticion.Precio;
        }

        /// <summary>
        /// Builds one line per distributed product, carrying only the product and this warehouse's
        /// distributed quantity. For a warehouse number other than the three known ones, this
        /// method never sets Cantidad.
        /// </summary>
        private ObservableCollection<AltaTraspasoSae_Partida> getPartidasPorSucursal(int sucursal)
        {
            ObservableCollection<AltaTraspasoSae_Partida> partidas = new ObservableCollection<AltaTraspasoSae_Partida>();
          

            Action<AltaTraspasoSae_Partida, float> setPartidaCantidadByType = delegate (AltaTraspasoSae_Partida p, float cantidad)
            {
                p.Cantidad = cantidad;
            };

            foreach (AltaReparticionMercancia_Producto producto in reparticion.Partidas)
            {
                AltaTraspasoSae_Partida p = new AltaTraspasoSae_Partida();
                p.Producto = producto.Producto;                                

                switch (sucursal)
                {
                    // Case labels need the ALMACEN values to be constants. Each case picks the
                    // product's quantity column for that warehouse.
                    case PreOrdenFenix.ALMACEN_CM:
                        setPartidaCantidadByType(p, producto.CantidadCMPXR);
                        break;
                    case PreOrdenFenix.ALMACEN_CB:
                        setPartidaCantidadByType(p, producto.CantidadCBPXR);
                        break;
                    case PreOrdenFenix.ALMACEN_FM:
                        setPartidaCantidadByType(p, producto.CantidadFMPXR);
                        break;                   
                }
                partidas.Add(p);
            }

            return partidas;
        }

        /// <summary>
        /// Outbound transfer documents for the CM, CB and FM warehouses, built in the constructor.
        /// </summary>
        public AltaTraspasoSae traspasoCM { get; set; }

        public AltaTraspasoSae traspasoCB { get; set; }

        public AltaTraspasoSae traspasoFM { get; set; }

        /// <summary>
        /// Merged per-product rows; null until setPartidasFromReparticion runs.
        /// </summary>
        public List<AltaTraspasoSae_PartidaReparticion> Partidas { get; set; }
    }
}

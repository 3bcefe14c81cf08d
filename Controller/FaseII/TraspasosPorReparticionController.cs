/*
 * Saves the three outgoing transfers that come from one distribution (CM, CB and FM) inside a
 * single enTransaccion, each through TraspasosController.guardar with sign -1. Printing, the
 * warehouse number, the branch and the folio preview come from TraspasosController. A distribution
 * line's product data is filled from the multi-warehouse repository.
 */
using Model.ConcreteSae7;
using Model.Entities;
using System.Collections.ObjectModel;
using System.Linq;

namespace Controller.FaseII
{
    /// <summary>
    /// The three outgoing transfers (to CM, CB and FM) made from a distribution, saved together in one
    /// transaction, each under its own folio and with only its lines of quantity above zero.
    /// </summary>
    public class TraspasosPorReparticionController : ControllerBase
    {
        private static TraspasosPorReparticionController instance;

        public static TraspasosPorReparticionController getInstance()
        {
            return instance ?? (instance = new TraspasosPorReparticionController());
        }

        public bool saveTraspasos(AltaTraspasoSae cm, AltaTraspasoSae cb, AltaTraspasoSae fm)
        {
            return enTransaccion(c =>
            {
                foreach (AltaTraspasoSae traspaso in new[] { cm, cb, fm })
                {
                    // Lines with zero or negative quantity are dropped, and the caller's transfer
                    // object gets the filtered collection.
                    traspaso.Partidas = new ObservableCollection<AltaTraspasoSae_Partida>(traspaso.Partidas.Where(p => p.Cantidad > 0));
                    // A transfer left with no lines is skipped, since guardar throws on an empty
                    // transfer and that would end the whole batch. Each transfer that is saved
                    // takes the next folio in turn, so CM, CB and FM get consecutive folios.
                    if (traspaso.Partidas.Count > 0)
                        TraspasosController.guardar(traspaso, -1, c);
                }
            });
        }

        public bool printPdf(AltaTraspasoSae traspaso, string path)
        {
            return intentar(() => TraspasosController.imprimir(traspaso, path));
        }

        public int getNumeroAlmacen()
        {
            return TraspasosController.getInstance().getNumeroAlmacen();
        }

        public string getSucursal()
        {
            return TraspasosController.getInstance().getSucursal();
        }

        public string getFolioConsecutivo()
        {
            return TraspasosController.getInstance().getFolioConsecutivo();
        }

        /// <summary>Fills the line with the product's data from SAE.</summary>
        public void setDatosPartida(AltaTraspasoSae_PartidaReparticion partida)
        {
            // The product is looked up by the line's key, and its description, average cost,
            // stock, type, units, line and price are copied onto the line.
            RegistroReporteMultialmacen producto = new SqlReporteMultialmacenRepository().getBy(partida.Producto);
            partida.Descripcion = producto.DESCR;
            partida.CostoPorUnidad = producto.COSTO_PROM;
            partida.Existencia = producto.EXIST;
            partida.TipoProducto = producto.TIPO_ELE;
            partida.UnidadMedida = producto.UNI_MED;
            partida.UnidadEmpaque = producto.UNI_EMP;
            partida.Departamento = producto.LIN_PROD;
            partida.Precio = producto.Precio;
        }
    }
}

/*
 * Serves the distribution screens. It reads distributions and their lines through one shared
 * repository, previews the next folio, and looks up suppliers and product keys. Before saving or
 * cancelling it checks the request and then hands the work to a repository. Saving runs inside
 * enTransaccion, and cancelling and printing run through intentar; a rejected request passes a
 * Spanish message to fallar and returns false.
 */
using Model.Concrete;
using Model.ConcreteSae7;
using Model.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Controller.FaseII
{
    /// <summary>The distributions of goods to the branches CM, CB and FM: list, save under a folio, cancel, print.</summary>
    public class ReparticionMercanciaController : ControllerBase
    {
        private static ReparticionMercanciaController instance;
        private readonly SqlReparticionMercanciaRepository repository = new SqlReparticionMercanciaRepository();

        public static ReparticionMercanciaController getInstance()
        {
            return instance ?? (instance = new ReparticionMercanciaController());
        }

        public IEnumerable<AltaReparticionMercancia> getAll()
        {
            return repository.getAll();
        }

        /// <summary>The folio the next distribution will take.</summary>
        public string nextFolio()
        {
            return repository.nextFolio();
        }

        public IEnumerable<AltaReparticionMercancia_Producto> getPartidasBy(string folio)
        {
            return repository.getPartidasBy(folio);
        }

        /// <summary>The supplier of the key, or null when there is none.</summary>
        public Proveedor getProveedor(string clave)
        {
            return new SqlProveedorRepository().getBy(clave);
        }

        public bool existClaveProducto(string clave)
        {
            return new SqlMovimientoInventarioRepository().existClaveProducto(clave);
        }

        public bool save(AltaReparticionMercancia reparticion)
        {
            // A distribution is rejected when it has no lines or already has a positive Id. When
            // both hold, the already-saved message is the one used, because the Id test chooses
            // the text.
            if (reparticion.Partidas.Count == 0 || reparticion.Id > 0)
            {
                fallar(reparticion.Id > 0 ? "La repartición " + reparticion.Folio + " ya está guardada." : "La repartición no tiene partidas.");
                return false;
            }
            // A new repository is built on the connection c that enTransaccion supplies, instead
            // of using the field, so the save runs on that connection.
            return enTransaccion(c => new SqlReparticionMercanciaRepository(c).save(reparticion));
        }

        public bool cancel(AltaReparticionMercancia reparticion)
        {
            // Only status "C" is refused here; any other status lets the cancel go to the
            // repository.
            if (reparticion.Estatus == "C")
            {
                fallar("La repartición " + reparticion.Folio + " ya está cancelada.");
                return false;
            }
            return intentar(() => repository.cancel(reparticion));
        }

        public bool printPdf(AltaReparticionMercancia r, string path)
        {
            // The table has one row per line, and the last four columns are the CM, CB and FM
            // quantities and their total, in the order of the header array.
            return intentar(() => Reporte.pdf(path, "Repartición de mercancía " + r.Folio,
                new[] { "Fecha: " + r.FechaElaboracion.ToString("dd/MM/yyyy HH:mm"), "Proveedor: " + r.Proveedor, "Estatus: " + r.Estatus,
                        "Observaciones: " + r.Observaciones },
                new[] { "Producto", "Descripción", "Línea", "Último costo", "CM", "CB", "FM", "Total" },
                r.Partidas.Select(p => new object[] { p.Producto, p.Descripcion, p.LineaProducto, p.UltimoCostoPorUnidad, p.CantidadCM, p.CantidadCB, p.CantidadFM, p.CantidadTotal })));
        }
    }
}

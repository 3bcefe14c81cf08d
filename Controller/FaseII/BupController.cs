/*
 * A single shared instance over the bulletin repository. It lists saved bulletins, predicts the
 * next folio, saves a new bulletin inside a transaction where it gets its folio and date, and
 * renders a bulletin to PDF. Failures end up in the log inherited from ControllerBase.
 */
using Model.Concrete;
using Model.ConcreteSae7;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Controller.FaseII
{
    /// <summary>The price bulletins (BUP) made here: list, save under the next folio, print.</summary>
    public class BupController : ControllerBase
    {
        private static BupController instance;
        /// <summary>
        /// Built without a connection and used only for reads. Saving uses a repository bound to
        /// the transaction.
        /// </summary>
        private readonly SqlBoletinUnicoRepository repository = new SqlBoletinUnicoRepository();

        public static BupController getInstance()
        {
            return instance ?? (instance = new BupController());
        }

        public IEnumerable<BoletinUnico> getBoletinesCreados()
        {
            return repository.getAll();
        }

        /// <summary>The folio the next bulletin will take.</summary>
        public int getLastFolio()
        {
            // Read outside any transaction, so it can differ from the folio that save later
            // assigns if another bulletin is stored in between.
            return repository.nextFolio();
        }

        public bool save(BoletinUnico boletin)
        {
            // Rejects a bulletin with no products or one that already has an Id. When both hold,
            // the Id message wins: Id 5 with no products reports that bulletin 5 is already saved.
            if (boletin.Productos.Count == 0 || boletin.Id > 0)
            {
                fallar(boletin.Id > 0 ? "El boletín " + boletin.Folio + " ya está guardado." : "El boletín no tiene productos.");
                return false;
            }
            return enTransaccion(c =>
            {
                var boletines = new SqlBoletinUnicoRepository(c);
                // Folio and date are set on the caller's object right before the insert, so they
                // stay on it even if the transaction rolls back.
                boletin.Folio = boletines.nextFolio();
                boletin.Fecha = DateTime.Now;
                boletines.save(boletin);
            });
        }

        public bool printPdf(BoletinUnico b, string path)
        {
            // The "16", "23" and "26" columns show Sí or No from each product's per-branch flags.
            // Any error writing the file becomes false, with its message in the log.
            return intentar(() => Reporte.pdf(path, "Boletín único " + b.Folio,
                new[] { "Fecha: " + b.Fecha.ToString("dd/MM/yyyy"), "Sucursales: " + b.NumeroSucursales },
                new[] { "Producto", "Descripción", "Precio normal", "Preciaso", "Inicio", "Fin", "16", "23", "26" },
                b.Productos.Select(p => new object[] { p.CVE_ART, p.DESCR, p.PrecioNormal, p.Preciaso, p.FechaInicio.ToString("dd/MM/yyyy"),
                                                       p.FechaFin.ToString("dd/MM/yyyy"), sino(p.AplicaSucursal16), sino(p.AplicaSucursal23), sino(p.AplicaSucursal26) })));
        }

        private static string sino(bool aplica)
        {
            return aplica ? "Sí" : "No";
        }

        public bool existClaveProducto(string clave)
        {
            // Checks the key against inventory movements, using a new repository on each call.
            return new SqlMovimientoInventarioRepository().existClaveProducto(clave);
        }
    }
}

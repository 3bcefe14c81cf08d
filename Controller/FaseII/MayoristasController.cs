using Model.Concrete;
using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Controller.FaseII
{
    /// <summary>
    /// The wholesalers (2 to 4): their settings and the price lists imported from their files.
    /// </summary>
    public class MayoristasController
    {
        private static readonly MayoristasController instance = new MayoristasController();

        public static MayoristasController getInstance()
        {
            return instance;
        }

        public Mayorista getMayoristaBy(int mayoristaId)
        {
            return new SqlMayoristaRepository(null).getBy(mayoristaId);
        }

        public bool update(Mayorista mayorista)
        {
            return new SqlMayoristaRepository(null).update(mayorista);
        }

        public IEnumerable<MayoristaProducto> getProductosBy(int mayoristaId)
        {
            return new SqlMayoristaProductoRepository(null).getBy(mayoristaId);
        }

        /// <summary>
        /// Replaces the price list of the wholesaler (or of the general supplier list, 1) with that of the file:
        /// text, one product a line, fields split by comma, semicolon or tab, read through the columns the
        /// wholesaler's settings name; lines without a price (headers) are skipped. False when no line has one.
        /// </summary>
        public bool importar(int mayoristaId, string pathFile)
        {
            Mayorista mayorista = new SqlMayoristaRepository(null).getBy(mayoristaId);
            var precios = new List<KeyValuePair<string, double>>();
            foreach (string linea in File.ReadAllLines(pathFile))
            {
                string[] campos = linea.Split(',', ';', '\t');
                double precio;
                if (campos.Length >= Math.Max(mayorista.ColumnaClave, mayorista.ColumnaPrecio)
                    && double.TryParse(campos[mayorista.ColumnaPrecio - 1].Trim().Trim('"'), NumberStyles.Any, CultureInfo.InvariantCulture, out precio))
                {
                    precios.Add(new KeyValuePair<string, double>(campos[mayorista.ColumnaClave - 1].Trim().Trim('"'), precio));
                }
            }
            return precios.Count > 0 && TransactionSqlConnectionDB.ejecutar(cn =>
            {
                var repository = new SqlMayoristaProductoRepository(cn);
                repository.delete(mayoristaId);
                precios.ForEach(p => repository.insert(mayoristaId, p.Key, p.Value));
                return true;
            });
        }
    }
}

/*
 * Builds tabular reports from a list of columns, each a heading plus a function that reads a value
 * from an item. The CSV writer formats the rows itself; the XLSX and PDF writers pass the headings
 * and per-row value arrays to FaseII.Reporte. Every writer runs its work through escribir, so any
 * exception becomes a false result instead of propagating. The CSV and PDF writers format cells
 * with texto, while XLSX receives the raw values.
 */
using Model.Concrete;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Controller
{
    /// <summary>
    /// A report's columns, and the CSV, XLSX and PDF files written from them: a title, a heading row, then one row
    /// per item. Each writer returns false when the file can't be written.
    /// </summary>
    public class Reporte<T>
    {
        /// <summary>
        /// Each column's heading and the function that reads that column's value from one item.
        /// </summary>
        private readonly (string Encabezado, Func<T, object> Valor)[] columnas;

        public Reporte(params (string, Func<T, object>)[] columnas)
        {
            this.columnas = columnas;
        }

        public bool csv(string titulo, IEnumerable<T> filas, string path)
        {
            return escribir(() =>
            {
                // The title is the first line and the headings are the second, so data rows start
                // on the third line.
                var lineas = new List<string> { campo(titulo), string.Join(",", columnas.Select(c => campo(c.Encabezado))) };
                lineas.AddRange(filas.Select(f => string.Join(",", columnas.Select(c => campo(texto(c.Valor(f)))))));
                // UTF8Encoding(true) writes a byte-order mark, which lets spreadsheet programs
                // detect UTF-8 and show accented headings correctly.
                File.WriteAllLines(path, lineas, new UTF8Encoding(true));
            });
        }

        public bool xlsx(string titulo, IEnumerable<T> filas, string path)
        {
            // XLSX gets the values unformatted, so dates and numbers keep their types instead of
            // passing through texto.
            return escribir(() => FaseII.Reporte.xlsx(path, titulo, encabezados, filas.Select(f => columnas.Select(c => c.Valor(f)).ToArray())));
        }

        public bool pdf(string titulo, IEnumerable<T> filas, string path, SqlConfiguracionRepository configuracion)
        {
            // An empty string array and null are passed alongside the rows. The logo path comes
            // from the stored configuration, which is read each time a PDF is written.
            return escribir(() => FaseII.Reporte.pdf(path, titulo, new string[0], encabezados,
                filas.Select(f => columnas.Select(c => (object)texto(c.Valor(f))).ToArray()), null, configuracion.get().DatosEmpresa.RutaLogoEmpresa));
        }

        private string[] encabezados => columnas.Select(c => c.Encabezado).ToArray();

        private static bool escribir(Action escritura)
        {
            try
            {
                escritura();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Dates become dd/MM/yyyy, and floats and doubles get two decimals with a dot, so 3.14159
        /// becomes "3.14". Everything else is converted with the invariant culture, and null
        /// becomes "".
        /// </summary>
        private static string texto(object valor)
        {
            if (valor is DateTime fecha)
                return fecha.ToString("dd/MM/yyyy");
            if (valor is float || valor is double)
                return ((IFormattable)valor).ToString("0.00", CultureInfo.InvariantCulture);
            return Convert.ToString(valor, CultureInfo.InvariantCulture) ?? "";
        }

        private static string campo(string valor)
        {
            // A field containing a comma, a quote or a newline is wrapped in quotes, with each
            // inner quote doubled. For example, a,b becomes "a,b", and say "hi" becomes "say
            // ""hi""". Any other field is written unchanged.
            return valor.IndexOfAny(new[] { ',', '"', '\n' }) < 0 ? valor : "\"" + valor.Replace("\"", "\"\"") + "\"";
        }
    }
}

/*
 * Writes report files for the controllers. The xlsx overload that takes a type builds the headers
 * and rows by reflection and hands them to the plain xlsx overload. The plain overload puts the
 * title in row 1, the headers in row 2 and the data from row 3 down. pdf lays out an optional
 * logo, a bold title, one paragraph per data line, a table, and right-aligned total lines, and
 * overwrites any file at the path.
 */
using ClosedXML.Excel;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Controller.FaseII
{
    /// <summary>Writes the modules' reports: a worksheet or a PDF with a title, some lines of data and a table.</summary>
    internal static class Reporte
    {
        /// <summary>One row per item with one column per public property, under a title row.</summary>
        public static void xlsx<T>(IEnumerable<T> filas, string titulo, string path)
        {
            // Every public property with a getter becomes a column, headed by the property's name.
            // Each item's row holds that property's value, in the same order.
            var propiedades = typeof(T).GetProperties().Where(p => p.CanRead).ToArray();
            xlsx(path, titulo, propiedades.Select(p => p.Name).ToArray(), filas.Select(f => propiedades.Select(p => p.GetValue(f)).ToArray()));
        }

        public static void xlsx(string path, string titulo, string[] encabezados, IEnumerable<object[]> filas)
        {
            using (var libro = new XLWorkbook())
            {
                var hoja = libro.Worksheets.Add("Reporte");
                hoja.Cell(1, 1).Value = titulo;
                for (int c = 0; c < encabezados.Length; c++)
                    hoja.Cell(2, c + 1).Value = encabezados[c];
                // The data starts under the title and header rows, so with two rows they land in
                // sheet rows 3 and 4.
                int r = 3;
                foreach (object[] fila in filas)
                {
                    for (int c = 0; c < fila.Length; c++)
                        hoja.Cell(r, c + 1).Value = XLCellValue.FromObject(fila[c]);
                    r++;
                }
                libro.SaveAs(path);
            }
        }

        public static void pdf(string path, string titulo, IEnumerable<string> datos, string[] encabezados, IEnumerable<object[]> filas,
                               IEnumerable<string> totales = null, string logo = null)
        {
            // FileMode.Create replaces any existing file at the path.
            using (var stream = new FileStream(path, FileMode.Create))
            {
                var documento = new Document(PageSize.Letter, 30, 30, 30, 30);
                PdfWriter.GetInstance(documento, stream);
                documento.Open();
                // File.Exists returns false for a null or missing path, so the logo is just left
                // out then.
                if (File.Exists(logo))
                {
                    Image imagen = Image.GetInstance(logo);
                    imagen.ScaleToFit(120, 60);
                    documento.Add(imagen);
                }
                documento.Add(new Paragraph(titulo, FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 14)));
                var fuente = FontFactory.GetFont(FontFactory.HELVETICA, 9);
                foreach (string dato in datos)
                    documento.Add(new Paragraph(dato, fuente));
                // The table has one column per header, and cells fill left to right, wrapping
                // after that many cells. Each row must therefore hold exactly as many values as
                // there are headers to stay under its headings.
                var tabla = new PdfPTable(encabezados.Length) { WidthPercentage = 100, SpacingBefore = 10 };
                foreach (string encabezado in encabezados)
                    tabla.AddCell(new Phrase(encabezado, FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 9)));
                foreach (object[] fila in filas)
                    foreach (object valor in fila)
                        tabla.AddCell(new Phrase(valor?.ToString() ?? "", fuente));
                documento.Add(tabla);
                // A null totales adds no total lines.
                foreach (string total in totales ?? new string[0])
                    documento.Add(new Paragraph(total, fuente) { Alignment = Element.ALIGN_RIGHT });
                documento.Close();
            }
        }
    }
}

using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Collections.Generic;
using System.IO;

namespace Controller
{
    /// <summary>
    /// Writes a document as a PDF: a title, the header lines, a table of the lines and the totals.
    /// </summary>
    public static class PdfDocumento
    {
        public static void write(string path, string titulo, IEnumerable<string> encabezado, string[] columnas, IEnumerable<string[]> filas, IEnumerable<string> totales)
        {
            var normal = FontFactory.GetFont(FontFactory.HELVETICA, 8);
            var negrita = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 8);
            using (var stream = new FileStream(path, FileMode.Create))
            {
                var document = new Document(PageSize.Letter.Rotate(), 30, 30, 30, 30);
                PdfWriter.GetInstance(document, stream);
                document.Open();
                document.Add(new Paragraph(titulo, FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 12)));
                foreach (string linea in encabezado)
                    document.Add(new Paragraph(linea, normal));
                var tabla = new PdfPTable(columnas.Length) { WidthPercentage = 100, SpacingBefore = 10, SpacingAfter = 10 };
                foreach (string columna in columnas)
                    tabla.AddCell(new Phrase(columna, negrita));
                foreach (string[] fila in filas)
                    foreach (string celda in fila)
                        tabla.AddCell(new Phrase(celda ?? "", normal));
                document.Add(tabla);
                foreach (string linea in totales)
                    document.Add(new Paragraph(linea, negrita) { Alignment = Element.ALIGN_RIGHT });
                document.Close();
            }
        }
    }
}

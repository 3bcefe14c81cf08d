using ClosedXML.Excel;
using iTextSharp.text;
using iTextSharp.text.pdf;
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
        private readonly (string Encabezado, Func<T, object> Valor)[] columnas;

        public Reporte(params (string, Func<T, object>)[] columnas)
        {
            this.columnas = columnas;
        }

        public bool csv(string titulo, IEnumerable<T> filas, string path)
        {
            return escribir(() =>
            {
                var lineas = new List<string> { campo(titulo), string.Join(",", columnas.Select(c => campo(c.Encabezado))) };
                lineas.AddRange(filas.Select(f => string.Join(",", columnas.Select(c => campo(texto(c.Valor(f)))))));
                File.WriteAllLines(path, lineas, new UTF8Encoding(true));
            });
        }

        public bool xlsx(string titulo, IEnumerable<T> filas, string path)
        {
            return escribir(() =>
            {
                using (var libro = new XLWorkbook())
                {
                    var hoja = libro.Worksheets.Add("Reporte");
                    hoja.Cell(1, 1).Value = titulo;
                    hoja.Row(1).Style.Font.Bold = true;
                    hoja.Row(2).Style.Font.Bold = true;
                    for (int i = 0; i < columnas.Length; i++)
                        hoja.Cell(2, i + 1).Value = columnas[i].Encabezado;
                    int fila = 3;
                    foreach (T item in filas)
                    {
                        for (int i = 0; i < columnas.Length; i++)
                            hoja.Cell(fila, i + 1).Value = XLCellValue.FromObject(columnas[i].Valor(item));
                        fila++;
                    }
                    libro.SaveAs(path);
                }
            });
        }

        /// <summary>A landscape letter page headed by the company's logo, when the configuration has one, and the title.</summary>
        public bool pdf(string titulo, IEnumerable<T> filas, string path, SqlConfiguracionRepository configuracion)
        {
            return escribir(() =>
            {
                string logo = configuracion.get().DatosEmpresa.RutaLogoEmpresa;
                using (var stream = new FileStream(path, FileMode.Create))
                {
                    var documento = new Document(PageSize.Letter.Rotate(), 20, 20, 20, 20);
                    PdfWriter.GetInstance(documento, stream);
                    documento.Open();
                    if (File.Exists(logo))
                    {
                        Image imagen = Image.GetInstance(logo);
                        imagen.ScaleToFit(120, 60);
                        documento.Add(imagen);
                    }
                    documento.Add(new Paragraph(titulo, FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 12)));
                    var tabla = new PdfPTable(columnas.Length) { WidthPercentage = 100, HeaderRows = 1, SpacingBefore = 10 };
                    Font negrita = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 8), normal = FontFactory.GetFont(FontFactory.HELVETICA, 8);
                    foreach (var columna in columnas)
                        tabla.AddCell(new Phrase(columna.Encabezado, negrita));
                    foreach (T item in filas)
                        foreach (var columna in columnas)
                            tabla.AddCell(new Phrase(texto(columna.Valor(item)), normal));
                    documento.Add(tabla);
                    documento.Close();
                }
            });
        }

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
            return valor.IndexOfAny(new[] { ',', '"', '\n' }) < 0 ? valor : "\"" + valor.Replace("\"", "\"\"") + "\"";
        }
    }
}

/*
 * Builds the XML of a delivery note from its header and lines, ready to send to another branch.
 */
using Model.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Model.Concrete
{
    /// <summary>
    /// The XML of a delivery note: its header as attributes of Remision, one Partida element a line.
    /// </summary>
    public class XmlBaseRemision
    {
        public XDocument build(Remision remision, IEnumerable<PAR_FACTR> partidas)
        {
            // Folio is trimmed, so a null Folio throws; the text fields that may be null become
            // empty attributes, because XAttribute does not accept a null value.
            return new XDocument(new XElement("Remision",
                new XAttribute("Folio", remision.Folio.Trim()),
                new XAttribute("Fecha", remision.FechaElaboracion),
                new XAttribute("Cliente", remision.Cliente ?? ""),
                new XAttribute("Nombre", remision.NombreCliente ?? ""),
                new XAttribute("Subtotal", remision.Subtotal),
                new XAttribute("Impuestos", remision.Impuestos),
                new XAttribute("Total", remision.Total),
                partidas.Select(p => new XElement("Partida",
                    new XAttribute("Numero", p.NUM_PAR),
                    new XAttribute("Producto", p.CVE_ART),
                    new XAttribute("Descripcion", p.DESCR ?? ""),
                    new XAttribute("Cantidad", p.CANT),
                    new XAttribute("Unidad", p.UNI_VENTA ?? ""),
                    new XAttribute("Precio", p.PREC),
                    new XAttribute("Descuento", p.DESC1),
                    new XAttribute("Ieps", p.IMPU1),
                    new XAttribute("Iva", p.IMPU4)))));
        }
    }
}

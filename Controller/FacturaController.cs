using Model.Concrete;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.IO;

namespace Controller
{
    /// <summary>
    /// Exports SAE delivery notes to XML, one file a note, named by its key, in the folder the user picks.
    /// </summary>
    public class FacturaController
    {
        private readonly SqlRemisionRepository remisiones;
        private readonly SqlXmlCompraRepository partidas;
        private readonly XmlBaseRemision xml;

        public FacturaController(SqlRemisionRepository remisiones, SqlXmlCompraRepository partidas, XmlBaseRemision xml)
        {
            this.remisiones = remisiones;
            this.partidas = partidas;
            this.xml = xml;
        }

        public IEnumerable<Remision> getFacturas()
        {
            return remisiones.getAll();
        }

        public IEnumerable<Remision> getByFilter(DateTime desde, DateTime hasta)
        {
            return remisiones.getByFilter(desde, hasta);
        }

        /// <summary>Writes the note's file into the folder; mensaje then holds the file's path. False for no note.</summary>
        public bool buildXml(Remision remision, string path, ref string mensaje)
        {
            if (remision == null)
                return false;
            string archivo = Path.Combine(path, remision.Folio.Trim() + ".xml");
            xml.build(remision, partidas.getPartidas(remision.Folio)).Save(archivo);
            mensaje = archivo;
            return true;
        }

        /// <summary>Writes one file a note and returns how many were written.</summary>
        public int buildXml(List<Remision> lista, string path)
        {
            int escritos = 0;
            string mensaje = "";
            foreach (Remision remision in lista)
                if (buildXml(remision, path, ref mensaje))
                    escritos++;
            return escritos;
        }
    }
}

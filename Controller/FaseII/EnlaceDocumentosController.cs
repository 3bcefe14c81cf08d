using Model.Concrete;
using Model.ConcreteSae7;
using Model.Entities;
using System.Collections.Generic;

namespace Controller.FaseII
{
    /// <summary>
    /// Finds a client and the documents of one kind it has with lines still pending, to link them into a new one.
    /// </summary>
    public abstract class EnlaceDocumentosController<TDoc, TFact, TPar>
        where TDoc : DocumentoBaseFactura, new() where TFact : FACT, new() where TPar : PAR_FACT, new()
    {
        private readonly SqlClienteSaeRepository clientes;
        private readonly SqlDocumentoFacturaSaeRepository documentos;

        protected EnlaceDocumentosController(SqlClienteSaeRepository clientes, SqlDocumentoFacturaSaeRepository documentos)
        {
            this.clientes = clientes;
            this.documentos = documentos;
        }

        public bool existCliente(string clave)
        {
            return getCliente(clave) != null;
        }

        public ClienteSae getCliente(string clave)
        {
            return clientes.get(clave);
        }

        public List<TDoc> getDocumentosPorCliente(string clave)
        {
            return documentos.getPendientesPorCliente<TDoc, TFact, TPar>(getCliente(clave), new SqlVENDRepository().get);
        }
    }
}

/*
 * The SAE tax-scheme catalog (IMPU), mapping IMPUESTO4 to Iva and IMPUESTO1 to Ieps. The base
 * catalog receives the query, then CVE_ESQIMPU and DESCRIPESQ.
 */
using Model.Abstract;
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    public class SqlEsquemaRepository : SqlCatalogoRepository<Esquema>, IEsquemaRepository
    {
        public SqlEsquemaRepository(ISqlConnectionDB connection = null)
            : base(connection, c => c.SAE,
                   "SELECT CVE_ESQIMPU AS Clave, DESCRIPESQ AS Descripcion, IMPUESTO4 AS Iva, IMPUESTO1 AS Ieps FROM IMPU",
                   "CVE_ESQIMPU", "DESCRIPESQ") { }
    }
}

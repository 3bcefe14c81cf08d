/*
 * Checks for and reads SAE inventory products. getBy builds a Producto from three reads of the
 * same INVE row: the general data, the type flag, and the tax scheme with its costing. It fills
 * the accumulated and additional data with new empty objects. SqlProductoCambioPrecioRepository
 * calls exist before it writes a price.
 */
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    /// <summary>The products of the SAE inventory (INVE) as the registration form shows them.</summary>
    public class SqlProductoRepository : SqlRepository
    {
        public SqlProductoRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public bool exist(string clave)
        {
            // A row found makes scalar yield 1, so the check only tests the result against null.
            return scalar("SELECT 1 FROM INVE WHERE CVE_ART = @p0", clave) != null;
        }

        /// <summary>The product's general data, costing and tax scheme, or null; prices and supplier are kept elsewhere.</summary>
        public Producto getBy(string clave)
        {
            DatosGenerales datos = first<DatosGenerales>(
                "SELECT CVE_ART AS Clave, DESCR AS Descripcion, LIN_PROD AS Linea, CTRL_ALM AS ControlAlmacen, TIEM_SURT AS TiempoSurtido, " +
                "UNI_MED AS UnidadSalida, UNI_ALT AS UnidadEntrada, FAC_CONV AS FactorEntreUnidades, UNI_EMP AS UnidadDeEmpaque, " +
                "CVE_PRODSERV AS CodigoProdServ, CUENT_CONT AS ClasificacionContable FROM INVE WHERE CVE_ART = @p0", clave);
            // An unknown key stops here with null, before the two further reads.
            if (datos == null)
                return null;
            // Only TIPO_ELE "S" gives a service; any other string gives a product.
            datos.Tipo = (string)scalar("SELECT TIPO_ELE FROM INVE WHERE CVE_ART = @p0", clave) == "S" ? TipoProducto.Servicio : TipoProducto.Producto;
            PreciosYControl precios = first<PreciosYControl>("SELECT CVE_ESQIMPU AS Esquema, TIP_COSTEO AS Costeo FROM INVE WHERE CVE_ART = @p0", clave);
            return new Producto { DatosGenerales = datos, PreciosYControl = precios, RegistroYAcumulados = new RegistroYAcumulados(), DatosAdicionales = new DatosAdicionales() };
        }
    }
}

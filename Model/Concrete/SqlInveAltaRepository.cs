/*
 * Turns a Producto's general data and its price-and-control data into one INVE row, written by
 * insert in a single statement.
 */
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    /// <summary>Registers a new product in the SAE inventory (INVE).</summary>
    public class SqlInveAltaRepository : SqlRepository
    {
        public SqlInveAltaRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public void insert(Producto producto)
        {
            DatosGenerales d = producto.DatosGenerales;
            PreciosYControl p = producto.PreciosYControl;
            // TIPO_ELE is S for a service and P for any other type. The tax scheme is stored as
            // its integer value, UnidadSalida goes to UNI_MED and UnidadEntrada goes to UNI_ALT.
            execute("INSERT INTO INVE (CVE_ART, DESCR, LIN_PROD, CTRL_ALM, TIEM_SURT, UNI_MED, UNI_ALT, FAC_CONV, UNI_EMP, TIPO_ELE, " +
                    "CVE_ESQIMPU, CVE_PRODSERV, TIP_COSTEO, CUENT_CONT, CVE_PROV, CVE_PROVCAT) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15)",
                    d.Clave, d.Descripcion, d.Linea, d.ControlAlmacen, d.TiempoSurtido, d.UnidadSalida, d.UnidadEntrada,
                    d.FactorEntreUnidades, d.UnidadDeEmpaque, d.Tipo == TipoProducto.Servicio ? "S" : "P",
                    (int)p.Esquema, d.CodigoProdServ, p.Costeo, d.ClasificacionContable, p.Proveedor1, p.Categoria);
        }
    }
}

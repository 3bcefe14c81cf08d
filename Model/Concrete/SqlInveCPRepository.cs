/*
 * Applies a price change to an SAE product in three steps. It first updates the INVE row, then
 * saves the public price and the supplier key through two helper repositories.
 */
using Model.Abstract;
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    /// <summary>Writes a price change into the inventory: INVE (with its supplier and category), the public price and the supplier key.</summary>
    public class SqlInveCPRepository : SqlRepository, IInveCPRepository
    {
        private readonly SqlPrecioRepository precios;
        private readonly SqlClaveProveedorProductoRepository proveedores;

        public SqlInveCPRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE)
        {
            // Both helpers are built with the same connection argument as this repository.
            precios = new SqlPrecioRepository(connection);
            proveedores = new SqlClaveProveedorProductoRepository(connection);
        }

        public bool update(ProductoCambioPrecio cambio)
        {
            // Zero updated rows means no product has that key, so the method returns false before
            // any price or supplier write.
            if (execute("UPDATE INVE SET LIN_PROD = @p1, UNI_MED = @p2, UNI_ALT = @p3, CVE_ESQIMPU = @p4, CVE_PRODSERV = @p5, " +
                        "CVE_PROV = @p6, CVE_PROVCAT = @p7 WHERE CVE_ART = @p0", cambio.Clave, cambio.LineaProduccion, cambio.UnidadMedida,
                        cambio.UnidadAlta, cambio.ClaveEsquemaImpu, cambio.CVE_PRODSERV, cambio.ClvProv, cambio.ClvCatProv) == 0)
                return false;
            // Only the PUBLICO price list is written here.
            precios.guardar(cambio.Clave, SqlPrecioRepository.PUBLICO, cambio.Precio1);
            proveedores.guardar(cambio.Clave, cambio.ClvProv, cambio.ClvCatProv);
            return true;
        }
    }
}

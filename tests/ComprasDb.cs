namespace Tests
{
    /// <summary>Runs the SQL with which the purchasing tests put their own rows in the databases.</summary>
    public static class ComprasDb
    {
        public static object scalar(string sql, params object[] args) => Db.Scalar(c => c.ERP, sql, args);

        /// <summary>A supplier, and products of it with the tax schemes 16 (IVA 16 %) and 0 (no IVA).</summary>
        public static void proveedorConProductos(string proveedor, params string[] productos)
        {
            scalar("INSERT INTO PROV (CLAVE, NOMBRE, STATUS) VALUES (@p0, 'Proveedor ' || @p0, 'A') ON CONFLICT DO NOTHING", proveedor);
            scalar("INSERT INTO IMPU (CVE_ESQIMPU, DESCRIPESQ, IMPUESTO4, IMPUESTO1) VALUES (16, 'IVA 16', 16, 0), (0, 'Exento', 0, 0) ON CONFLICT DO NOTHING");
            foreach (string producto in productos)
                scalar("INSERT INTO INVE (CVE_ART, DESCR, UNI_MED, LIN_PROD, CVE_ESQIMPU, ULT_COSTO, COSTO_PROM, EXIST, CVE_PROV, CVE_PROVCAT) " +
                    "VALUES (@p0, 'Producto ' || @p0, 'PZ', 'L' || right(@p0, 1), CASE WHEN @p0 LIKE '%IVA%' THEN 16 ELSE 0 END, 10, 8, 100, @p1, 'C' || @p1) ON CONFLICT DO NOTHING",
                    producto, proveedor);
        }
    }
}

namespace Model.Entities
{
    /// <summary>
    /// A row of the multi-warehouse report: an SAE product with its total stock, its stock in warehouses 1 to 4,
    /// its costs, price, tax rates and suppliers. Its public properties are the report's filterable columns.
    /// </summary>
    public class RegistroReporteMultialmacen
    {
        public string CVE_ART { get; set; }
        public string DESCR { get; set; }
        public string LIN_PROD { get; set; }
        public string UNI_MED { get; set; }
        public float UNI_EMP { get; set; }
        public string TIPO_ELE { get; set; }
        public float COSTO_PROM { get; set; }
        public float ULT_COSTO { get; set; }
        public int CVE_ESQIMPU { get; set; }
        public float IVA { get; set; }
        public float IEPS { get; set; }
        public float EXIST { get; set; }
        public float EXIST01 { get; set; }
        public float EXIST02 { get; set; }
        public float EXIST03 { get; set; }
        public float EXIST04 { get; set; }
        public string CVE_PROV { get; set; }
        public string CVE_PROVCAT { get; set; }
        public string NombreProveedor { get; set; }
        public string NombreCategoria { get; set; }
        public string DD { get; set; }
        public float Precio { get; set; }
        public float PrecioSeleccionado { get; set; }
        public float Cantidad { get; set; }
    }
}

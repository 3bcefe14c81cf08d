namespace Model.Entities
{
    /// <summary>
    /// One product of a pre-order: its sales and stock in the branches CM, CB and FM (warehouses 16, 23 and 26), the
    /// quantities to buy for each (suggested, then edited), its candidate suppliers with their prices, and the
    /// supplier chosen.
    /// </summary>
    public class PreOrdenFenix : Notificable
    {
        public const int ALMACEN_CM = 16, ALMACEN_CB = 23, ALMACEN_FM = 26;

        public string Producto { get => get<string>(); set => set(value); }
        public string Descripcion { get => get<string>(); set => set(value); }
        public string LineaProducto { get => get<string>(); set => set(value); }
        public float UnidadEmpaque { get => get<float>(); set => set(value); }
        public float UltimoCostoPorUnidad { get => get<float>(); set => set(value); }
        public float Iva { get => get<float>(); set => set(value); }
        public float Ieps { get => get<float>(); set => set(value); }
        public string Proveedor1 { get => get<string>(); set => set(value); }
        public string Proveedor2 { get => get<string>(); set => set(value); }
        public string ProveedorG { get => get<string>(); set => set(value); }
        public string ProveedorM1 { get => get<string>(); set => set(value); }
        public string ProveedorM2 { get => get<string>(); set => set(value); }
        public string ProveedorM3 { get => get<string>(); set => set(value); }
        public float PrecioG { get => get<float>(); set => set(value); }
        public float PrecioM1 { get => get<float>(); set => set(value); }
        public float PrecioM2 { get => get<float>(); set => set(value); }
        public float PrecioM3 { get => get<float>(); set => set(value); }
        public float VentasCM { get => get<float>(); set => set(value); }
        public float VentasCB { get => get<float>(); set => set(value); }
        public float VentasFM { get => get<float>(); set => set(value); }
        public float ExistenciaCM { get => get<float>(); set => set(value); }
        public float ExistenciaCB { get => get<float>(); set => set(value); }
        public float ExistenciaFM { get => get<float>(); set => set(value); }
        public float CantidadCM { get => get<float>(); set { set(value); notify(nameof(CompraSugeridaTotalPZ)); } }
        public float CantidadCB { get => get<float>(); set { set(value); notify(nameof(CompraSugeridaTotalPZ)); } }
        public float CantidadFM { get => get<float>(); set { set(value); notify(nameof(CompraSugeridaTotalPZ)); } }
        /// <summary>The supplier chosen; Proveedor1 until the user picks one.</summary>
        public string ProveedorSeleccionado { get => get<string>() ?? Proveedor1; set { set(value); notify(nameof(PrecioSeleccionado)); } }

        /// <summary>The pieces to buy for the three branches.</summary>
        public float CompraSugeridaTotalPZ => CantidadCM + CantidadCB + CantidadFM;
        public float TotalCantidad => CompraSugeridaTotalPZ;

        /// <summary>The price of the supplier chosen: its wholesale price, or the last cost for any other supplier.</summary>
        public float PrecioSeleccionado =>
            ProveedorSeleccionado == null ? UltimoCostoPorUnidad :
            ProveedorSeleccionado == ProveedorG ? PrecioG : ProveedorSeleccionado == ProveedorM1 ? PrecioM1 :
            ProveedorSeleccionado == ProveedorM2 ? PrecioM2 : ProveedorSeleccionado == ProveedorM3 ? PrecioM3 : UltimoCostoPorUnidad;

        /// <summary>What the pieces cost at price G.</summary>
        public float TotalConDescuentoG => CompraSugeridaTotalPZ * PrecioG;
    }
}

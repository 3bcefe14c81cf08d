namespace Model.Entities
{
    /// <summary>
    /// Prices, costing, tax scheme, supplier and supplier category of a product.
    /// </summary>
    public class PreciosYControl
    {
        public string Proveedor1 { get; set; } = "";
        public string Categoria { get; set; } = "";
        public float Esquema { get; set; }
        /// <summary>U (UEPS), E (PEPS), P (promedio) or S (estándar).</summary>
        public string Costeo { get; set; } = "";
        public float Publico { get; set; }
        public float Precio3 { get; set; }

        public PreciosYControl clone()
        {
            return (PreciosYControl)MemberwiseClone();
        }
    }
}

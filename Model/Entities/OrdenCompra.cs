using System;
using System.Collections.Generic;

namespace Model.Entities
{
    /// <summary>A purchase order with its products.</summary>
    public class OrdenCompra
    {
        public int Folio { get; set; }
        public string ClaveProveedor { get; set; }
        public DateTime Fecha { get; set; }
        public List<ProductoOrdenCompra> Productos { get; set; }
    }
}

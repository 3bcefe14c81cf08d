namespace Model.Entities
{
    /// <summary>A SAE purchase being captured or opened.</summary>
    public class AltaCompraSae : DocumentoCompraSae
    {
        public string EntregaA { get => Entrega; set => Entrega = value; }

        /// <summary>Adds the quantity still to be received of a purchase order line, as a line linked to that order.</summary>
        public void addPartida(ProductoOrdenCompra producto)
        {
            Partidas.Add(new AltaCompraSae_Partida
            {
                Producto = producto.Clave, Descripcion = producto.Descripcion, UnidadMedida = producto.Unidad, Cantidad = producto.PXR,
                CostoPorUnidad = producto.Precio, PrecioUnitario = producto.Precio, Descuento = producto.Descuento1, Esquema = producto.EsquemaImpuesto,
                Iva = producto.IVA, Ieps = producto.IEPS, NumeroAlmacen = producto.NumeroAlmacen, DocumentoEnlazado = producto.Folio.ToString(),
                PartidaEnlazada = producto.NumeroPartida, IsAssigned = true, IsBindingToDocument = true
            });
        }
    }
}

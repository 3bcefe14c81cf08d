using Model.Entities;
using System.Collections.Generic;

namespace Model.Abstract
{
    public interface IProductoCambioPrecioRepository
    {
        void insert(ProductoCambioPrecio producto);
        List<ProductoCambioPrecio> getBy(int folio);
        /// <summary>Registers a product with its description and public price.</summary>
        void altaProducto(string clave, string descripcion, float precio);
        /// <summary>Gives an existing product a new public price.</summary>
        void cambiarPrecio(string clave, float precio);
    }
}

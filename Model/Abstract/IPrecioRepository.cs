namespace Model.Abstract
{
    public interface IPrecioRepository
    {
        /// <summary>Stores the price number cvePrecio of a product, replacing the one it had.</summary>
        void guardar(string clave, int cvePrecio, float precio);
        /// <summary>The price number cvePrecio of a product, 0 when it has none.</summary>
        float getPrecio(string clave, int cvePrecio);
    }
}

namespace Model.Entities
{
    /// <summary>
    /// A saved filter tree: the values chosen under each root (separated by commas) and the root's position.
    /// </summary>
    public class FiltroFavorito
    {
        public int Id { get; set; }
        public string Nombre { get; set; }
        public string Lineas { get; set; }
        public string Proveedores { get; set; }
        public string Categorias { get; set; }
        public int LineasIndex { get; set; }
        public int ProveedoresIndex { get; set; }
        public int CategoriasIndex { get; set; }

        public override string ToString()
        {
            return Nombre;
        }
    }
}

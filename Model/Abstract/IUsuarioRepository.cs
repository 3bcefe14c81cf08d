using Model.Entities;

namespace Model.Abstract
{
    public interface IUsuarioRepository
    {
        /// <summary>The stored (encrypted) password of the active user of that name, or null.</summary>
        string getPassword(string name);
        int getId(string name);
        Usuario getById(int id);
    }
}

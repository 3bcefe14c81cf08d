using Model.Entities;
using System.Collections.Generic;

namespace Model.Abstract
{
    public interface IUsuarioRepository
    {
        /// <summary>The stored (encrypted) password of the active user of that name, or null.</summary>
        string getPassword(string name);
        int getId(string name);
        Usuario getById(int id);
        IEnumerable<Usuario> getAll();
        /// <summary>Inserts the user (giving it its id) when it has none, else rewrites it; the password comes encrypted.</summary>
        void save(Usuario usuario);
        /// <summary>Rewrites the user's own data (name and full name); false when no user has that id.</summary>
        bool update(Usuario usuario);
        bool updatePassword(int id, string encrypted);
    }
}

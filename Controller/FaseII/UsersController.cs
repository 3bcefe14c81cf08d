/*
 * Manages users, positions and module lists for permission screens, working through the repository
 * and encryption interfaces passed to the constructor; getInstance wires the SQL versions. save
 * encrypts the password only for the duration of the repository call. Only save records its
 * failure, which getLogErrores then returns. The module lists are built per dashboard as
 * selectable items that carry the module's id.
 */
using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Controller.FaseII
{
    /// <summary>
    /// The users, their positions and the modules they may open. A module's id is the permission the dashboards check.
    /// </summary>
    public class UsersController
    {
        private static UsersController instance;

        private readonly IUsuarioRepository usuarioRepository;
        private readonly IPuestoRepository puestoRepository;
        private readonly IModuloRepository moduloRepository;
        private readonly IEncryptMethod encryptMethod;
        /// <summary>
        /// Holds the message of the last exception caught in save; it keeps that message until
        /// another one replaces it.
        /// </summary>
        private string logErrores = "";

        public UsersController(IUsuarioRepository usuarioRepository, IPuestoRepository puestoRepository, IModuloRepository moduloRepository, IEncryptMethod encryptMethod)
        {
            this.usuarioRepository = usuarioRepository;
            this.puestoRepository = puestoRepository;
            this.moduloRepository = moduloRepository;
            this.encryptMethod = encryptMethod;
        }

        public static UsersController getInstance()
        {
            return instance ?? (instance = new UsersController(new SqlUsuarioRepository(null), new SqlPuestoRepository(), new SqlModuloRepository(), new SqlEncryptMethod()));
        }

        public IEnumerable<Usuario> getAll()
        {
            return usuarioRepository.getAll();
        }

        public Usuario getUser(int id)
        {
            return usuarioRepository.getById(id);
        }

        /// <summary>Saves a new or an existing user with the plain password it holds, which is stored encrypted.</summary>
        public bool save(Usuario usuario)
        {
            // The plain password is kept so the finally block can put it back. The caller's object
            // holds the encrypted text only while the repository saves it, whether the save works
            // or fails.
            string password = usuario.Password;
            try
            {
                usuario.Password = encryptMethod.encrypt(password);
                usuarioRepository.save(usuario);
                return true;
            }
            catch (Exception ex)
            {
                logErrores = ex.Message;
                return false;
            }
            finally
            {
                usuario.Password = password;
            }
        }

        public bool update(Usuario usuario)
        {
            // The user goes to the repository as it is, with no encryption step here.
            return usuarioRepository.update(usuario);
        }

        public bool updatePassword(Usuario usuario)
        {
            // The encrypted text goes straight to the repository, and the user's Password property
            // keeps its plain value.
            return usuarioRepository.updatePassword(usuario.Id, encryptMethod.encrypt(usuario.Password));
        }

        public string getLogErrores()
        {
            return logErrores;
        }

        public IEnumerable<Puesto> getPuestos()
        {
            return puestoRepository.getAll();
        }

        public ObservableCollection<ItemSelectable> getModulosCedis()
        {
            return getModulos("Cedis");
        }

        public ObservableCollection<ItemSelectable> getModulosSucursal()
        {
            return getModulos("Sucursal");
        }

        public ObservableCollection<ItemSelectable> getModulosConsolidado()
        {
            return getModulos("Consolidado");
        }

        private ObservableCollection<ItemSelectable> getModulos(string dashboard)
        {
            // Each module becomes an item built from its name and its id, with false and null
            // passed for the other two arguments.
            return new ObservableCollection<ItemSelectable>(moduloRepository.getByDashboard(dashboard)
                .Select(m => new ItemSelectable(m.Nombre, false, null, m.Id)));
        }
    }
}

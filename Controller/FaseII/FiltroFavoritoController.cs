/*
 * One shared instance wraps a filter repository: listing and removing by id pass straight through,
 * while save flattens the report's filter tree into one record. For each of the three roots, found
 * by Description, it stores the root's position in the list and its items' descriptions joined by
 * commas. Any exception, including a missing root, makes save return false instead of propagating.
 */
using Model.Concrete;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Controller.FaseII
{
    /// <summary>Saves the filter tree of the multi-warehouse report under a name, lists and removes the saved ones.</summary>
    public class FiltroFavoritoController
    {
        private static FiltroFavoritoController instance;
        private readonly SqlFiltroFavoritoRepository repository = new SqlFiltroFavoritoRepository();

        public static FiltroFavoritoController getInstance()
        {
            return instance ?? (instance = new FiltroFavoritoController());
        }

        public IEnumerable<FiltroFavorito> getAll()
        {
            return repository.getAll();
        }

        public void remove(FiltroFavorito filtro)
        {
            repository.remove(filtro.Id);
        }

        /// <summary>Keeps, for each root, its position in the tree and its values separated by commas.</summary>
        public bool save(List<RootItemSelectable> tree, string name)
        {
            try
            {
                int indice(string raiz) => tree.FindIndex(r => r.Description == raiz);
                // A missing root gives index -1, so tree[-1] throws ArgumentOutOfRangeException
                // and the save is abandoned. Items A and B under Lineas become "A,B".
                string valores(string raiz) => string.Join(",", tree[indice(raiz)].Items.Select(i => i.Description));
                repository.save(new FiltroFavorito
                {
                    Nombre = name,
                    Lineas = valores("Lineas"),
                    Proveedores = valores("Proveedores"),
                    Categorias = valores("Categorias"),
                    LineasIndex = indice("Lineas"),
                    ProveedoresIndex = indice("Proveedores"),
                    CategoriasIndex = indice("Categorias")
                });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

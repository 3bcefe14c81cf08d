/*
 * Holds a Usuario being edited, together with a tree of selectable modules grouped under root
 * items. A job change clears the module selection and then selects whole groups by matching the
 * job's name against the three dashboard names in Users.Dashboard. ModulosSeleccionados reads the
 * chosen module tags back, and isValid checks name, password and confirmation lengths and match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model.Entities;
using System.Collections.ObjectModel;

namespace Sylania.ViewModel
{
    public class VMUser
    {
        public VMUser()
        {
            User = new Usuario();
        }

        /// <summary>
        /// Name and password need at least 5 characters, and the confirmation must match exactly. An
        /// empty form gives false: Usuario's text members start empty.
        /// </summary>
        public bool isValid(string confirmacionPassword)
        {
            bool isValid = true;
            // All three checks always run. Equals compares case-sensitively, so a password of
            // abcde confirmed as ABCDE fails.
            if (User.Name.Length < 5)
            {
                isValid = false;
            }

            if (User.Password.Length < 5)
            {
                isValid = false;
            }

            if (!User.Password.Equals(confirmacionPassword))
            {
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Does nothing until RootList is set. Every module is cleared first; then each dashboard
        /// whose lowercase name appears in the job's name gets its whole group selected. For
        /// example, a job named Gerente Sucursal selects all items of the root described as
        /// Sucursal, and a job naming two dashboards selects both groups.
        /// </summary>
        public void changePuesto(Puesto puesto)
        {
            if (RootList != null)
            {
                RootList.SelectMany(r => r.Items).ToList().ForEach(i => i.IsSelected = false);
                selectModulosPorPuesto(puesto.Nombre, Users.Dashboard.DASHBOARD_CEDIS.ToLower());
                selectModulosPorPuesto(puesto.Nombre, Users.Dashboard.DASHBOARD_SUCURSAL.ToLower());
                selectModulosPorPuesto(puesto.Nombre, Users.Dashboard.DASHBOARD_CONSOLIDADO.ToLower());
            }
        }

        private void selectModulosPorPuesto(string nombrePuesto, string dashboard)
        {
            if (nombrePuesto.ToLower().Contains(dashboard))
            {
                // Only the first root whose description matches, ignoring case, is used; if none
                // matches, nothing is selected.
                ObservableCollection<ItemSelectable> opcCedis = RootList
                .Where(r => r.Description.ToLower() == dashboard)
                .Select(r => r.Items).FirstOrDefault();

                if (opcCedis != null)
                {
                    foreach (ItemSelectable item in opcCedis)
                    {
                        item.IsSelected = true;
                    }
                }
            }
        }

        public Usuario User { get; set; }

        public List<RootItemSelectable> RootList { get; set; }

        public List<int> ModulosSeleccionados
        {
            get
            {
                // Returns the Tags of every selected item across all roots, in root order and then
                // item order; RootList must be set.
                List<int> modulosSeleccionados = RootList.SelectMany(r => r.Items).ToList().Where(i => i.IsSelected == true).Select(i => i.Tag).ToList();
                return modulosSeleccionados;
            }
        }

        /// <summary>
        /// New users start ACTIVO. The Dashboard replaces User when opening an existing user, so
        /// this status applies only to new ones.
        /// </summary>
        public static VMUser create()
        {
            VMUser vmUsuario = new VMUser();
            vmUsuario.User.Estatus = Usuario.ACTIVO;
            return vmUsuario;
        }
    }
}

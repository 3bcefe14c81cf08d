/*
 * Wraps a BoletinUnico for editing. Rows are added blank or from a default set, and rows that
 * apply to none of the three branch flags can be pruned. The branch list is pushed into the
 * bulletin either from a given list or by re-splitting the bulletin's own comma-separated
 * NumeroSucursales.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Controller.FaseII;
using Model.Entities;

namespace Sylania.ViewModel
{
    public class VMBup
    {
        public bool IsModeUpdate { get; set; }
        /// <summary>
        /// With no argument the view model starts from a new bulletin.
        /// </summary>
        public VMBup(BoletinUnico bup = null)
        {
            if( bup == null)
            {
                bup = new BoletinUnico();
            }
            Bup = bup;
        }

        public void removeProductSinSucursal()
        {
           // Takes a snapshot first, because removing from Productos while enumerating it would
           // break the enumeration.
           List<BoletinUnico_Producto> productosOff = Bup.Productos.Where(p => !p.AplicaSucursal16 && !p.AplicaSucursal23 && !p.AplicaSucursal26).ToList();
            for(int i = 0; i < productosOff.Count(); i++)
            {
                Bup.Productos.Remove(productosOff[i]);
            }
        }

        public Model.Entities.BoletinUnico Bup { get; set; }

        public bool ValidLastProduct()
        {
            bool valid = false;
            // An empty list counts as valid; otherwise the answer is the last row's IsAssigned.
            if (Bup.Productos.Count == 0)
            {
                valid = true;
            } else
            {
                BoletinUnico_Producto lastProductoEnLista = Bup.Productos.LastOrDefault();
                valid = lastProductoEnLista.IsAssigned;
            }
            return valid;
        }

        public void addProducto()
        {
            BoletinUnico_Producto producto = new BoletinUnico_Producto();
            Bup.Productos.Add(producto);
        }

        public void addProductos(System.Collections.ObjectModel.ObservableCollection<BoletinUnico_Producto> productosDefault)
        {
            foreach(BoletinUnico_Producto p in productosDefault)
            {
                Bup.Productos.Add(p);
            }
        }

        public void setSucursales(List<string> sucursalesSeleccionadas)
        {
            Bup.setNumeroDeSucursales(sucursalesSeleccionadas);
        }

        public void setSucursales()
        {
            // For example, "16,23" becomes ["16","23"] before being passed back to
            // setNumeroDeSucursales.
            string[] sucursales = Bup.NumeroSucursales.Split(new char[] { ',' });
            Bup.setNumeroDeSucursales(sucursales.ToList());
        }
    }
}

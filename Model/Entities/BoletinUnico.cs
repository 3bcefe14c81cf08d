using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Model.Entities
{
    /// <summary>A price bulletin (BUP): offer prices of products for some dates at the chosen branches.</summary>
    public class BoletinUnico
    {
        public int Id { get; set; }
        public int Folio { get; set; }
        public DateTime Fecha { get; set; }

        /// <summary>The branch numbers, separated by commas.</summary>
        public string NumeroSucursales { get; set; }

        public ObservableCollection<BoletinUnico_Producto> Productos { get; set; } = new ObservableCollection<BoletinUnico_Producto>();

        /// <summary>Keeps the branches and marks each product for the branches 16, 23 and 26 among them.</summary>
        public void setNumeroDeSucursales(List<string> sucursales)
        {
            NumeroSucursales = string.Join(",", sucursales);
            foreach (BoletinUnico_Producto p in Productos)
            {
                p.AplicaSucursal16 = sucursales.Contains("16");
                p.AplicaSucursal23 = sucursales.Contains("23");
                p.AplicaSucursal26 = sucursales.Contains("26");
            }
        }
    }
}

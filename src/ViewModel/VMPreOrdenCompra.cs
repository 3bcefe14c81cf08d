/*
 * Backs a screen of pre-order rows. It holds the selected rows, a formula whose date range
 * defaults to the previous month, a loading flag and a warehouse number. It also exposes four
 * subtotal strings that are recomputed on every read. After RegistrosSeleccionados is assigned,
 * setListenChanges must be called so that edits to any row raise change notifications for all four
 * subtotals.
 */
using Model.Entities;
using Sylania.Helpers;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Sylania.ViewModel
{
    public class VMPreOrdenCompra
        : INotifyPropertyChanged
    {
        #region Campos

        private bool loading;
        private FormulaPreOrden formula;

        #endregion Campos

        #region Propiedades

        /// <summary>
        /// Must be assigned before any Subtotal property is read or setListenChanges is called,
        /// since both iterate this collection.
        /// </summary>
        public ObservableCollection<PreOrdenFenix> RegistrosSeleccionados { get; set; }

        public FormulaPreOrden Formula
        {
            get
            {
                return formula;
            }
            set
            {
                if (value != formula)
                {
                    formula = value;
                    notify("Formula");
                }
            }
        }

        /// <summary>
        /// Sums suggested total pieces times the G price. For example, rows of 10×2.5 and 4×5 give
        /// 45, formatted as "PG: " followed by a C2 currency value in the current culture.
        /// </summary>
        public string SubtotalP
        {
            get
            {
                float subTotalP = RegistrosSeleccionados.Sum(r => r.CompraSugeridaTotalPZ * r.PrecioG);
                return string.Format("PG: {0}", subTotalP.ToString("C2"));
            }
        }

        /// <summary>
        /// Uses the same calculation as SubtotalP, with the M1 price in place of the G price.
        /// </summary>
        public string SubtotalM1
        {
            get
            {
                float subTotalM1 = RegistrosSeleccionados.Sum(r => r.CompraSugeridaTotalPZ * r.PrecioM1);
                return string.Format("M1: {0}", subTotalM1.ToString("C2"));
            }
        }

        public string SubtotalM2
        {
            get
            {
                float subTotalM2 = RegistrosSeleccionados.Sum(r => r.CompraSugeridaTotalPZ * r.PrecioM2);
                return string.Format("M2: {0}", subTotalM2.ToString("C2"));
            }
        }

        public string SubtotalM3
        {
            get
            {
                float subTotalM3 = RegistrosSeleccionados.Sum(r => r.CompraSugeridaTotalPZ * r.PrecioM3);
                return string.Format("M3: {0}", subTotalM3.ToString("C2"));
            }
        }

        public bool Loading
        {
            get
            {
                return loading;
            }
            set
            {
                if (value != loading)
                {
                    loading = value;
                    notify("Loading");
                }
            }
        }

        public Int32 NumeroAlmacen { get; set; }

        #endregion Propiedades

        #region Constructor

        public VMPreOrdenCompra()
        {
            // The field is set directly, so construction raises no notification. The range runs
            // from the first day to the last day of the month before today.
            formula = new FormulaPreOrden()
            {
                From = MyExtensions.FechaInicialMesAnterior(DateTime.Today.Year, DateTime.Today.Month),
                To = MyExtensions.FechaFinalMesAnterior(DateTime.Today.Year, DateTime.Today.Month)
            };
        }

        #endregion Constructor

        #region INotifyProperty

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Subscribes only the rows present at the time of the call, so rows added later raise
        /// nothing. Calling it twice subscribes each row twice.
        /// </summary>
        public void setListenChanges()
        {
            foreach (INotifyPropertyChanged pre in RegistrosSeleccionados)
            {
                pre.PropertyChanged += Item_PropertyChanged;
            }
        }

        public void notify(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// Any property change on any row refreshes all four subtotals, whichever property changed.
        /// </summary>
        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            notify("SubtotalP");
            notify("SubtotalM1");
            notify("SubtotalM2");
            notify("SubtotalM3");
        }

        #endregion INotifyProperty
    }
}

/*
 * Holds one editable grid row for a price change and tracks its own edits. Every editable property
 * writes through set, which ignores an equal value and otherwise stores it, sets IsModified and
 * raises PropertyChanged with the property's name. From fills a row from a ProductoOrdenCompra and
 * then clears IsModified. The validity flags are plain properties that other code sets, and
 * IsValid requires all seven to be true.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Model.Entities
{
    /// <summary>
    /// One product of a price change: the values the user may change in the grid, whether each is valid, and
    /// whether any was changed after the row was loaded (only changed rows are saved).
    /// </summary>
    public class ProductoCambioPrecio : INotifyPropertyChanged
    {
        private string lineaProduccion, unidadMedida, unidadAlta, clvProv, clvCatProv, cvePRODSERV;
        private int claveEsquemaImpu;
        private float iva, ieps, precio1;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Folio, Clave and Descripcion are plain auto-properties, so changing them neither marks
        /// the row modified nor notifies the grid.
        /// </summary>
        public int Folio { get; set; }
        public string Clave { get; set; }
        public string Descripcion { get; set; }
        public string LineaProduccion { get => lineaProduccion; set => set(ref lineaProduccion, value); }
        public string UnidadMedida { get => unidadMedida; set => set(ref unidadMedida, value); }
        public string UnidadAlta { get => unidadAlta; set => set(ref unidadAlta, value); }
        public int ClaveEsquemaImpu { get => claveEsquemaImpu; set => set(ref claveEsquemaImpu, value); }
        public float Iva { get => iva; set => set(ref iva, value); }
        public float Ieps { get => ieps; set => set(ref ieps, value); }
        public string ClvProv { get => clvProv; set => set(ref clvProv, value); }
        public string ClvCatProv { get => clvCatProv; set => set(ref clvCatProv, value); }
        public string CVE_PRODSERV { get => cvePRODSERV; set => set(ref cvePRODSERV, value); }
        public float Precio1 { get => precio1; set => set(ref precio1, value); }

        /// <summary>
        /// The flags start true, so a new row is valid until some flag is cleared; setting a flag
        /// raises no PropertyChanged, so IsValid is not announced again.
        /// </summary>
        public bool IsValidLineaProduccion { get; set; } = true;
        public bool IsValidUnidadMedida { get; set; } = true;
        public bool IsValidUnidadAlta { get; set; } = true;
        public bool IsValidClaveEsquemaImpu { get; set; } = true;
        public bool IsValidClvProv { get; set; } = true;
        public bool IsValidClvCatProv { get; set; } = true;
        public bool IsValidCVE_PRODSERV { get; set; } = true;

        public bool IsModified { get; private set; }

        public bool IsValid => IsValidLineaProduccion && IsValidUnidadMedida && IsValidUnidadAlta && IsValidClaveEsquemaImpu
                               && IsValidClvProv && IsValidClvCatProv && IsValidCVE_PRODSERV;

        /// <summary>Stores a new value, marks the row modified and tells the grid; an equal value changes nothing.</summary>
        private void set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            // Default equality compares by value, so entering the same value again (Precio1 10.5
            // over 10.5, or null over null) keeps an unedited row unmodified.
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            IsModified = true;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>A row holding the product's current values, not yet modified.</summary>
        public static ProductoCambioPrecio From(ProductoOrdenCompra producto)
        {
            // Each initializer assignment runs through set and marks the row modified whenever the
            // value differs from the field's default, e.g. Precio1 = 12 over 0, so IsModified =
            // false must stay the last assignment.
            return new ProductoCambioPrecio
            {
                Clave = producto.Clave,
                Descripcion = producto.Descripcion,
                LineaProduccion = producto.Linea,
                UnidadMedida = producto.Unidad,
                UnidadAlta = producto.UnidadAlta,
                ClaveEsquemaImpu = producto.EsquemaImpuesto,
                Iva = producto.IVA,
                Ieps = producto.IEPS,
                ClvProv = producto.ClaveProveedor,
                ClvCatProv = producto.Categoria,
                CVE_PRODSERV = producto.CVE_PRODSERV,
                Precio1 = producto.Precio,
                IsModified = false
            };
        }
    }
}

/*
 * View model for entering one or more products at once, kept in an observable list that starts
 * with one blank product in add mode. addProduct appends a copy of the last product with its key
 * cleared, so repeated entries inherit earlier data. The two IsValid overloads apply the same
 * length and range rules to the whole list or to one product, and collect a message for each
 * broken rule. exist detects duplicate keys, and the lookup lists are filled by the caller for
 * selection controls.
 */
using Model;
using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sylania.ViewModel
{
    public class VMAltaProducto
    {
        /// <summary>
        /// When isModeAlta is false, Productos stays null, so the caller must assign it before
        /// IsValid, addProduct, remove, getIndex or exist run.
        /// </summary>
        public VMAltaProducto(bool isModeAlta = true)
        {
            if (isModeAlta)
            {
                #region Inicializacion

                this.Productos = new ObservableCollection<Producto>();
                var product = createProduct();
                this.Productos.Add(product);

                #endregion
            }
        }

        #region Metodos

        /// <summary>
        /// Each rule is checked against every product, but its message is added once no matter how
        /// many products break it, and it does not say which product failed. The result is false if
        /// any rule fails.
        /// </summary>
        public bool IsValid(out string msgError)
        {
            bool isValid = true;
            msgError = "";

            // Clave, Costeo, Proveedor1 and Categoria are read without null guards, so they must
            // hold at least an empty string before validation.
            if (this.Productos.Where(p => p.DatosGenerales.Clave.Length <= 0 || p.DatosGenerales.Clave.Length > 16).Count() > 0)
            {
                isValid = false;
                msgError += "* La clave de los productos no deben estar vacias ni contener mas de 16 caracteres\n";
            }

            // A null Linea counts as length 0 and fails. The comparison null > 5 is false, so only
            // the first test catches it. For example, "ABCDEF" (6 characters) fails and "A"
            // passes.
            if (this.Productos.Where(p => ((p.DatosGenerales.Linea?.Length ?? 0) <= 0 || p.DatosGenerales.Linea?.Length > 5)).Count() > 0)
            {
                isValid = false;
                msgError += "* La linea de producto no deben estar vacias ni contener mas de 5 caracteres\n";
            }

            if (this.Productos.Where(p => ((p.DatosGenerales.UnidadEntrada?.Length ?? 0) <= 0 || p.DatosGenerales.UnidadEntrada?.Length > 10)).Count() > 0)
            {
                isValid = false;
                msgError += "* La unidad de entrada no deben estar vacias ni contener mas de 10 caracteres\n";
            }

            if (this.Productos.Where(p => ((p.DatosGenerales.UnidadSalida?.Length ?? 0) <= 0 || p.DatosGenerales.UnidadSalida?.Length > 10)).Count() > 0)
            {
                isValid = false;
                msgError += "* La unidad de salida no deben estar vacias ni contener mas de 10 caracteres\n";
            }

            if (this.Productos.Where(p => ((p.DatosGenerales.CodigoProdServ?.Length ?? 0) <= 0 || p.DatosGenerales.CodigoProdServ?.Length > 9)).Count() > 0)
            {
                isValid = false;
                msgError += "* El Codigo SAT no deben estar vacias ni contener mas de 9 caracteres\n";
            }

            // Costeo must be exactly one character, so both "" and "AB" fail.
            if (this.Productos.Where(p => p.PreciosYControl.Costeo.Length <= 0 || p.PreciosYControl.Costeo.Length > 1).Count() > 0)
            {
                isValid = false;
                msgError += "* El Costeo solo debe contener un caracter\n";
            }

            // Only negative values fail here; 0 passes.
            if (this.Productos.Where(p => p.PreciosYControl.Esquema < 0).Count() > 0)
            {
                isValid = false;
                msgError += "* El Esquema debe ser un numero entero mayor a cero\n";
            }

            if (this.Productos.Where(p => p.PreciosYControl.Proveedor1.Length <= 0 || p.PreciosYControl.Proveedor1.Length > 10).Count() > 0)
            {
                isValid = false;
                msgError += "* El codigo del proveedor no debe estar vacio ni contener mas de 10 caracteres\n";
            }

            if (this.Productos.Where(p => p.PreciosYControl.Categoria.Length <= 0 || p.PreciosYControl.Categoria.Length > 10).Count() > 0)
            {
                isValid = false;
                msgError += "* La categoria del proveedor no debe estar vacio ni contener mas de 10 caracteres\n";
            }

            return isValid;
        }

        /// <summary>
        /// Same rules as the list overload, applied to one product, with messages worded in the
        /// singular.
        /// </summary>
        public bool IsValid(Producto producto, out string msgError)
        {
            bool isValid = true;
            msgError = "";

            if (producto.DatosGenerales.Clave.Length <= 0 || producto.DatosGenerales.Clave.Length > 16)
            {
                isValid = false;
                msgError += "* La clave del producto no debe estar vacias ni contener mas de 16 caracteres\n";
            }

            if ((producto.DatosGenerales.Linea?.Length ?? 0) <= 0 || producto.DatosGenerales.Linea?.Length > 5)
            {
                isValid = false;
                msgError += "* La linea de producto no debe estar vacias ni contener mas de 5 caracteres\n";
            }

            if ((producto.DatosGenerales.UnidadEntrada?.Length ?? 0) <= 0 || producto.DatosGenerales.UnidadEntrada?.Length > 10)
            {
                isValid = false;
                msgError += "* La unidad de entrada no debe estar vacias ni contener mas de 10 caracteres\n";
            }

            if ((producto.DatosGenerales.UnidadSalida?.Length ?? 0) <= 0 || producto.DatosGenerales.UnidadSalida?.Length > 10)
            {
                isValid = false;
                msgError += "* La unidad de salida no debe estar vacias ni contener mas de 10 caracteres\n";
            }

            if ((producto.DatosGenerales.CodigoProdServ?.Length ?? 0) <= 0 || producto.DatosGenerales.CodigoProdServ?.Length > 9)
            {
                isValid = false;
                msgError += "* El Codigo SAT no debe estar vacio ni contener mas de 9 caracteres\n";
            }

            if (producto.PreciosYControl.Costeo.Length <= 0 || producto.PreciosYControl.Costeo.Length > 1)
            {
                isValid = false;
                msgError += "* El Costeo solo debe contener un caracter\n";
            }

            if (producto.PreciosYControl.Esquema < 0)
            {
                isValid = false;
                msgError += "* El Esquema debe ser un numero entero mayor a cero\n";
            }

            if (producto.PreciosYControl.Proveedor1.Length <= 0 || producto.PreciosYControl.Proveedor1.Length > 10)
            {
                isValid = false;
                msgError += "* El codigo del proveedor no debe estar vacio ni contener mas de 10 caracteres\n";
            }

            if (producto.PreciosYControl.Categoria.Length <= 0 || producto.PreciosYControl.Categoria.Length > 10)
            {
                isValid = false;
                msgError += "* La categoria del proveedor no debe estar vacio ni contener mas de 10 caracteres\n";
            }

            return isValid;
        }

        /// <summary>
        /// All four sections are created non-null so that validation and clone can dereference them
        /// without checks.
        /// </summary>
        private Producto createProduct()
        {
            Producto producto = new Producto();
            producto.DatosGenerales = new DatosGenerales();
            producto.DatosAdicionales = new DatosAdicionales();
            producto.PreciosYControl = new PreciosYControl();
            producto.RegistroYAcumulados = new RegistroYAcumulados();
            return producto;
        }

        /// <summary>
        /// With an empty list this returns a fresh product. Otherwise it copies the last product
        /// and blanks its Clave, so the new row fails IsValid until a key is typed.
        /// </summary>
        private Producto clonarProducto()
        {
            Producto productCloned = createProduct();

            if (this.Productos.Count > 0)
            {
                Producto producto = this.Productos.LastOrDefault();
                productCloned = producto.clone();
                productCloned.DatosGenerales.Clave = "";
            }

            return productCloned;
        }

        /// <summary>
        /// IndexOf returns -1 when the product is not in the list.
        /// </summary>
        public int getIndex(Producto producto)
        {
            var index = this.Productos.IndexOf(producto);
            return index;
        }

        public void addProduct()
        {
            var product = clonarProducto();
            this.Productos.Add(product);
        }

        public void remove(Producto producto)
        {
            this.Productos.Remove(producto);
        }

        /// <summary>
        /// The count includes the product itself when it is already in the list, so 2 or more means
        /// another product has the same key. For example, with keys "A", "A", "B", checking the
        /// first "A" gives 2 and returns true. The comparison is case-sensitive.
        /// </summary>
        public bool exist(Producto producto)
        {
            int count = this.Productos.Count(p => p.DatosGenerales.Clave.Equals(producto.DatosGenerales.Clave));
            return count >= 2;
        }

        #endregion

        #region Propiedades

        public ObservableCollection<Producto> Productos { get; set; }

        /// <summary>
        /// Nothing in this class assigns the lookup lists; they stay null until the caller sets
        /// them.
        /// </summary>
        public List<LineaProducto> Lineas { get; set; }

        public List<ClasificacionContable> Clasificaciones { get; set; }

        public List<UnidadMedida> Unidades { get; set; }

        public List<Model.Entities.CodigoProdServ> CodigosSat { get; set; }

        public List<Costeo> Costeos { get; set; }

        public List<Model.Entities.Esquema> Esquemas { get; set; }

        public List<Model.Entities.CategoriaProveedor> Categorias { get; set; }

        public List<Model.Entities.Proveedor> Proveedores { get; set; }

        #endregion
    }
}

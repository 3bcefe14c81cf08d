/*
 * Edits the PreciosYControl part of a caller's Producto. On each load it checks the radio button
 * for the stored costing code and copies esquema, proveedor and categoría into their text boxes.
 * Each radio button writes its one-letter code back. Search buttons open modal dialogs, and the
 * key handlers check typed values against SQL repositories on Return or Tab, storing a value only
 * when it exists. Leaving certain fields recomputes Precio3 from Publico and from UnidadDeEmpaque
 * in DatosGenerales.
 */
using Sylania.CategoriaProveedor;
using Sylania.Esquema;
using Sylania.Proveedor;
using Model.Concrete;
using Model.Entities;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.Alta
{
    /// <summary>
    /// Lógica de interacción para UCPreciosYControl.xaml
    /// </summary>
    public partial class UCPreciosYControl : UserControl
    {
        /// <summary>
        /// Caller's product; every change is made directly on this object.
        /// </summary>
        private Producto producto;

        public UCPreciosYControl(Producto producto)
        {
            InitializeComponent();
            this.producto = producto;
            this.Loaded += UCPreciosYControl_Loaded;
        }

        private void UCPreciosYControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Bound only once; later Loaded events keep the DataContext but still refresh the
            // radio buttons and text boxes below.
            if (this.DataContext == null) {
                this.DataContext = producto;
            }

            // Maps the stored code to a radio button: U, E, P or S. Any other value, null
            // included, leaves the buttons as they are. Checking one runs its Checked handler,
            // which writes the same code back.
            switch (producto?.PreciosYControl?.Costeo)
            {
                case "U":
                    rbUeps.IsChecked = true;
                    break;
                case "E":
                    rbPEPS.IsChecked = true;
                    break;
                case "P":
                    rbPromedio.IsChecked = true;
                    break;
                case "S":
                    rbEstandar.IsChecked = true;
                    break;
            }
            txtEsquema.Text = producto.PreciosYControl.Esquema.ToString();
            txtProveedor.Text = producto.PreciosYControl.Proveedor1;
            txtCategoria.Text = producto.PreciosYControl.Categoria;
        }
        private void btnSearchProveedor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DialogProveedor proveedorUI = new DialogProveedor();
                proveedorUI.Owner = Window.GetWindow(this);
                bool? result = proveedorUI.ShowDialog();
                if (result == true)
                {
                    string clave = proveedorUI.ItemSeleccionado.Clave;
                    producto.PreciosYControl.Proveedor1 = clave;
                    txtProveedor.Text = clave;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Picking from the dialog replaces the esquema in both the model and the text box.
        /// </summary>
        private void searchEsquema_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DialogEsquema esquemaUI = new DialogEsquema();
                esquemaUI.Owner = Window.GetWindow(this);
                bool? result = esquemaUI.ShowDialog();
                if (result == true)
                {
                    float esquema = 0.0f;
                    string number = esquemaUI.ItemSeleccionado.Clave;
                    // If the Clave does not parse, TryParse leaves 0, so esquema 0 is stored and
                    // shown.
                    float.TryParse(number, out esquema);
                    producto.PreciosYControl.Esquema = esquema;
                    txtEsquema.Text = esquema.ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnSearchCategoria_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DialogCategoriaProveedor categoriaUI = new DialogCategoriaProveedor();
                categoriaUI.Owner = Window.GetWindow(this);
                bool? result = categoriaUI.ShowDialog();
                if (result == true)
                {
                    string clave = categoriaUI.ItemSeleccionado.Clave;
                    producto.PreciosYControl.Categoria = clave;
                    txtCategoria.Text = clave;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Each costing radio button writes its letter; the letters match the cases in the load
        /// switch.
        /// </summary>
        private void rbUeps_Checked(object sender, RoutedEventArgs e)
        {
            producto.PreciosYControl.Costeo = "U";
        }
        private void rbPEPS_Checked(object sender, RoutedEventArgs e)
        {
            producto.PreciosYControl.Costeo = "E";
        }
        private void rbPromedio_Checked(object sender, RoutedEventArgs e)
        {
            producto.PreciosYControl.Costeo = "P";
        }
        private void rbEstandar_Checked(object sender, RoutedEventArgs e)
        {
            producto.PreciosYControl.Costeo = "S";
        }
        /// <summary>
        /// The text is parsed before the new key is applied. Once the box holds non-numeric text,
        /// including when it is empty, Return or Tab shows the warning and the scheme is not
        /// applied.
        /// </summary>
        private void txtEsquema_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox t = sender as TextBox;
            string txt = t.Text;

            bool isNumeric = int.TryParse(txt, out int n);
            if (isNumeric == false && (e.Key == Key.Return || e.Key == Key.Tab))
            {
                MessageBox.Show("El esquema debe ser un dato numerico", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else
            {
                int esquema = n;
                // Same pre-key length measure as the other boxes: once the text exceeds 10
                // characters the event is marked handled.
                if (txt.Count() > 10)
                {
                    e.Handled = true;
                }
                if (e.Key == Key.Return || e.Key == Key.Tab)
                {
                    SqlEsquemaRepository e_ = new SqlEsquemaRepository();
                    // Existence is checked on the raw text while the parsed int is stored; for
                    // example, "05" is looked up as "05" and stored as 5.
                    bool exist = e_.exist(txt);
                    if (!exist)
                    {
                        MessageBox.Show(string.Format("La linea {0} no es válida.", txt), "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                        t.Text = "";
                    }
                    else
                    {
                        producto.PreciosYControl.Esquema = esquema;
                        txtProveedor.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Proveedor key: on Return or Tab the clave is checked, then the full record is fetched.
        /// Its Clave is stored and shown, so the box ends up holding the repository's form of the
        /// key.
        /// </summary>
        private void txtProveedor_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox t = sender as TextBox;
            string txt = t.Text;

            if (txt.Count() > 10)
            {
                e.Handled = true;
            }
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                SqlProveedorRepository p_ = new SqlProveedorRepository();
                bool exist = p_.exist(txt);
                if (!exist)
                {
                    MessageBox.Show(string.Format("La Clave del proveedor '{0}' no es válida.", txt), "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                    // An invalid clave clears only the box; Proveedor1 keeps its previous value.
                    t.Text = "";
                }
                else
                {
                    Model.Entities.Proveedor proveedor = p_.getBy(txt);
                    producto.PreciosYControl.Proveedor1 = proveedor.Clave;
                    t.Text = proveedor.Clave;

                    txtCategoria.Focus();
                }
            }
        }

        /// <summary>
        /// Categoría is checked the same way, but the typed text itself is stored rather than a
        /// value read back from the repository.
        /// </summary>
        private void txtCategoria_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox t = sender as TextBox;
            string txt = t.Text;

            if (txt.Count() > 10)
            {
                e.Handled = true;
            }
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                SqlCategoriaProveedorRepository c_ = new SqlCategoriaProveedorRepository();
                bool exist = c_.exist(txt);
                if (!exist)
                {
                    MessageBox.Show(string.Format("La Clave del proveedor '{0}' no es válida.", txt), "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                    t.Text = "";
                }
                else
                {
                    producto.PreciosYControl.Categoria = txt;
                }
            }
        }

        /// <summary>
        /// Precio3 = Publico × UnidadDeEmpaque, recomputed whenever a field using this handler
        /// loses focus. For example, Publico 12.5 and UnidadDeEmpaque 6 give 75. UnidadDeEmpaque is
        /// read from DatosGenerales, so a change there counts only after this runs again.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            producto.PreciosYControl.Precio3 = producto.PreciosYControl.Publico * producto.DatosGenerales.UnidadDeEmpaque;
        }
    }
}

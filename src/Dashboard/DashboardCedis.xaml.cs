/*
 * Provides a smaller dashboard window with the same login gate as the main one: on load the
 * session is marked closed and a modal login is shown, and a true result opens the session. Each
 * module handler except configuration opens its window modelessly through show while signed in,
 * and otherwise only shows the login again. IsLogin decides which of the start-session and
 * end-session menu items is enabled, and ending a session clears SingletonSession.Usuario and
 * prompts again.
 */
using Sylania.Configuracion;
using Sylania.Historial;
using Sylania.Login;
using Sylania.Porys;
using Sylania.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using Toaster = Sylania.Traspasos.Toaster;
using Facturacion = Sylania.Facturacion.Facturacion;
using Linea = Sylania.Linea;
using Replica = Sylania.Replica;

namespace Sylania.Dashboard
{
	public partial class DashboardCedis : Window {
		/// <summary>
		/// Null until Loaded assigns false, so that first assignment reaches the menu update in the
		/// setter; reading IsLogin before then fails because the getter unwraps the value.
		/// </summary>
		private bool? isLogin = null;

		public DashboardCedis() {
			InitializeComponent();
			// The login dialog needs a window that has been shown as its Owner, so it waits for
			// Loaded instead of running in the constructor.
			this.Loaded += DashboardCedis_Loaded;
		}

		private void DashboardCedis_Loaded(object sender, RoutedEventArgs e) {
			try {
				IsLogin = false;
				showLogin();
				LogoutBar bar = new LogoutBar();
			} catch(Exception ex) {
				MessageBox.Show($"Ex: {ex}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Muestra el login y habilita la sesión si el usuario se autentica.
		/// </summary>
		private void showLogin() {
			Login.Login login = new Login.Login();
			login.Owner = this;
			// Only a true result counts as signed in; a cancelled or closed dialog leaves the
			// session closed.
			if(login.ShowDialog() == true) {
				// Si el login es true entonces habilito el menu contextual y el login.
				IsLogin = true;
			}
		}

		#region Control navbar.

		private void btnAltaProducto_Click(object sender, RoutedEventArgs e) {
			try {
				if(IsLogin) {
					HistorialAltaProducto h = new HistorialAltaProducto();
					show(h);
				} else {
					// The module is not opened after a successful login here; the user has to
					// click again.
					showLogin();
				}
			} catch(Exception ex) {
				MessageBox.Show($"Ex: {ex}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private void btnCambioPrecio_Click(object sender, RoutedEventArgs e) {
			try {
				if(IsLogin) {
					HistorialCambioPrecio h = new HistorialCambioPrecio();
					show(h);
				} else {
					showLogin();
				}
			} catch(Exception ex) {
				MessageBox.Show($"Ex: {ex}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private void btnOrdenCompra_Click(object sender, RoutedEventArgs e) {
			try {
				if(IsLogin) {
					HistorialOrdenCompra oc = new HistorialOrdenCompra();
					show(oc);
				} else {
					showLogin();
				}
			} catch(Exception ex) {
				MessageBox.Show($"Ex: {ex}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private void btnContabilidad_Click(object sender, RoutedEventArgs e) {
			try {
				if(IsLogin) {
					HostPorys hp = new HostPorys();
					hp.Owner = this;
					hp.ShowInTaskbar = false;
					hp.WindowStyle = WindowStyle.ToolWindow;
					hp.WindowState = WindowState.Maximized;
					hp.WindowStartupLocation = WindowStartupLocation.CenterOwner;
					hp.Width = SystemParameters.PrimaryScreenWidth;
					hp.Height = SystemParameters.PrimaryScreenHeight;
					// Modal and sized to the primary screen, so the dashboard is blocked until
					// this window closes.
					hp.ShowDialog();
				} else {
					showLogin();
				}
			} catch(Exception ex) {
				MessageBox.Show($"Ex: {ex}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private void btnConfiguracion_Click(object sender, RoutedEventArgs e) {
			try {
				// Opens without a session check.
				Configuracion.Configuracion configuracion = new Configuracion.Configuracion();
				show(configuracion);
			} catch(Exception ex) {
				MessageBox.Show($"Ex: {ex}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private void btnFacturacion_Click(object sender, RoutedEventArgs e) {
			try {
				if(IsLogin) {
					Facturacion.Facturacion f = new Facturacion.Facturacion();
					show(f);
				} else {
					showLogin();
				}
			} catch(Exception ex) {
				MessageBox.Show($"Ex: {ex}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private void btnLineaProduccion_Click(object sender, RoutedEventArgs e) {
			try {
				if(IsLogin) {
					Linea.CrudLineaProducto linea = new Linea.CrudLineaProducto();
					show(linea);
				} else {
					showLogin();
				}
			} catch(Exception ex) {
				MessageBox.Show($"Ex: {ex}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private void mReplicaArsis_Click(object sender, RoutedEventArgs e) {
			try {
				if(IsLogin) {
					Replica.ReplicaCambioPrecio replicaPrecio = new Replica.ReplicaCambioPrecio();
					show(replicaPrecio);
				} else {
					showLogin();
				}
			} catch(Exception ex) {
				MessageBox.Show($"Ex: {ex}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Metodo por default generico de la forma grafica de visualizacion.
		/// </summary>
		private void show(Window dialog) {
			// Owned, modeless and maximized: the window stays above the dashboard and closes with
			// it, and several can be open together.
			dialog.Owner = this;
			dialog.ShowInTaskbar = true;
			dialog.WindowState = WindowState.Maximized;
			dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			dialog.Show();
		}

		#endregion
		#region Control de menu principal de control de sesión.

		private void MenuItemSalir_Click(object sender, RoutedEventArgs e) {
			// Ends the whole application, closing any open module windows.
			Application.Current.Shutdown();
		}

		private void MenuItemSessionStart_Click(object sender, RoutedEventArgs e) {
			if(!IsLogin) {
				showLogin();
			}
		}

		private void MenuItemSessionEnd_Click(object sender, RoutedEventArgs e) {

			if(IsLogin) {
				// Drops the shared user before switching the menu items and offering the login
				// again.
				SingletonSession.Usuario = null;
				IsLogin = false;
				MessageBox.Show("Sesión finalizada con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
				showLogin();
			}
		}

		#endregion

		/// <summary>
		/// Catalog, bulletin and multi-warehouse buttons show the login while not signed in.
		/// </summary>
		private void btnProvAndClientes_Click(object sender, RoutedEventArgs e) {
			// Returns after showing the login without opening the catalog, as the other gated
			// handlers do.
			if(!IsLogin) { showLogin(); return; }
			Sylania.Catalogos.DashboardCatalogos catalogos = new Sylania.Catalogos.DashboardCatalogos();
			show(catalogos);
		}

		private void btnBoletines_Click(object sender, RoutedEventArgs e) {
			if(!IsLogin) { showLogin(); return; }
			Bup.DashboardBUP bup = new Bup.DashboardBUP();
			show(bup);
		}

		private void btnMultialmacen_Click(object sender, RoutedEventArgs e) {
			if(!IsLogin) { showLogin(); return; }
			Multialmacen.DashboardReporteMultialmacen multialmacen = new Multialmacen.DashboardReporteMultialmacen();
			show(multialmacen);
		}

		#region "Propiedades"

		public bool IsLogin {
			set {
				if(value != isLogin) {
					isLogin = value;
					// The two session items are always set opposite each other.
					miEndSession.IsEnabled = isLogin.Value;
					miStartSession.IsEnabled = !isLogin.Value;
				}
			}
			get {
				return isLogin.Value;
			}
		}
		#endregion
	}
}

/*
 * Hosts the main window, which puts each module window behind a login dialog and tracks the
 * session in IsLogin. On load the session is marked closed and the login dialog is shown modally;
 * a true result marks it open. Most navbar and menu handlers then open their module through show
 * when signed in, or show the login again otherwise. The IsLogin setter keeps the start-session
 * and end-session menu items opposite each other, and ending a session clears
 * SingletonSession.Usuario before prompting again.
 */
using Sylania.Configuracion;
using Sylania.Historial;
using Sylania.Zentedor;
using Sylania.Login;
using Sylania.Porys;
using Sylania.ViewModel;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Toaster = Sylania.Traspasos.Toaster;
using Facturacion = Sylania.Facturacion.Facturacion;
using Linea = Sylania.Linea;
using Replica = Sylania.Replica;
using Login = Sylania.Login;

namespace Sylania.Dashboard
{
	public partial class Dashboard : Window {
		/// <summary>
		/// Starts as null so that the first assignment, false on load, differs from it and the
		/// setter updates the session menu items; the getter unwraps it, so IsLogin can only be
		/// read after that first assignment.
		/// </summary>
		private bool? isLogin = null;

		public Dashboard() {
			InitializeComponent();
			// Login waits for Loaded because the login dialog takes this window as its Owner, and
			// WPF only accepts a window that has already been shown as an owner.
			this.Loaded += Dashboard_Loaded;
		}

		private void Dashboard_Loaded(object sender, RoutedEventArgs e) {
			try {
				// Set to false before the dialog so the menu starts in the signed-out state even
				// if the login is cancelled.
				IsLogin = false;
				showLogin();
				LogoutBar bar = new LogoutBar();
			} catch (Exception ex) {
				MessageBox.Show($"Ex: {ex}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Muestra el login y habilita la sesión si el usuario se autentica.
		/// </summary>
		private void showLogin() {
			Login.Login login = new Login.Login();
			login.Owner = this;
			// ShowDialog blocks until the login closes and returns a nullable bool; only true
			// opens the session, while false or null leaves IsLogin as it was.
			if(login.ShowDialog() == true) {
				// Si el login es true entonces habilito el menu contextual y el login
				IsLogin = true;
			}
		}

		// listar notificaciones y mostrarselas al usuario.
		private void launchDaemonToaster() {
			TaskScheduler scheduler = TaskScheduler.FromCurrentSynchronizationContext();
			// The loop runs on a thread-pool thread and touches the window only through
			// Dispatcher.Invoke, which blocks the loop until the UI thread has run the delegate.
			Task _daemonToaster = Task.Factory.StartNew(() => {
				// IsVisible belongs to the UI thread, so the background loop reads it through the
				// Dispatcher.
				while(this.Dispatcher.Invoke(() => this.IsVisible)) {
					try {
						this.Dispatcher.Invoke(new Action(() => {
							// A new Toaster is built on each pass and shown only when
							// ExistenNotificaciones reports pending items; Topmost keeps it above
							// other windows.
							Toaster t = new Toaster("Notificaciones!", "Usted tiene nuevos traspaso.");
							if(t.ExistenNotificaciones()) {
								t.Topmost = true;
								t.Show();
							}
						}));
						// Waits seven minutes between checks; visibility is read again only after
						// the wait, so hiding the window ends the loop on the next pass.
						Thread.Sleep(TimeSpan.FromMinutes(7));
					} catch(Exception ex) {
						// Errors are written to the console and the loop carries on with the next
						// check.
						Console.WriteLine(@"Error: " + ex);
					}
				}
			});
		}
		#region Control navbar 

		private void btnAltaProducto_Click(object sender, RoutedEventArgs e) {
			try {
				// When signed out, the click only shows the login and the module is not opened
				// afterwards, so the user must click again once signed in.
				if(IsLogin) {
					HistorialAltaProducto h = new HistorialAltaProducto();
					show(h);
				} else {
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
					// Unlike the other modules, this one is modal: ShowDialog blocks the dashboard
					// until it closes. It is also sized to the primary screen and kept off the
					// taskbar as a tool window.
					HostPorys hp = new HostPorys();
					hp.Owner = this;
					hp.ShowInTaskbar = false;
					hp.WindowStyle = WindowStyle.ToolWindow;
					hp.WindowState = WindowState.Maximized;
					hp.WindowStartupLocation = WindowStartupLocation.CenterOwner;
					hp.Width = SystemParameters.PrimaryScreenWidth;
					hp.Height = SystemParameters.PrimaryScreenHeight;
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
				// Configuration opens whether or not a session is active, unlike the other module
				// windows.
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

		private void btnZentedor_Click(object sender, RoutedEventArgs e) {
			try {
				if(IsLogin) {
					Sylania.Zentedor.SubDashboard sae = new Sylania.Zentedor.SubDashboard();
					show(sae);
				} else {
					showLogin();
				}
			} catch(Exception ex) {
				MessageBox.Show($"Ex: {ex}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private void MenuItemCompras_Click(object sender, RoutedEventArgs e) {
			try {
				if(IsLogin) {
					ComprasSAE compras = new ComprasSAE();
					show(compras);
				} else {
					showLogin();
				}
			} catch(Exception ex) {
				MessageBox.Show($"Ex: {ex}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private void MenuItemRVP_Click(object sender, RoutedEventArgs e) {
			try {
				if(IsLogin) {
					Rvu rvu = new Rvu();
					show(rvu);
				} else {
					showLogin();
				}
			} catch(Exception ex) {
				MessageBox.Show($"Ex: {ex}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}


		private void MenuItemVentas_Click(object sender, RoutedEventArgs e) {
			try {
				if(IsLogin) {
					ExportarInventarioSAE ventas = new ExportarInventarioSAE();
					show(ventas);
				} else {
					showLogin();
				}
			} catch(Exception ex) {
				MessageBox.Show($"Ex: {ex}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private void MenuItemArsis_Click(object sender, RoutedEventArgs e) {
			try {
				if(IsLogin) {
					Arsis arsis = new Arsis();
					show(arsis);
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
		private void btnCatalogos_Click(object sender, RoutedEventArgs e) {
			// Opens the button's own context menu on an ordinary click; PlacementTarget anchors it
			// to the button so it appears beside it.
			Button b = sender as Button;
			ContextMenu m = b.ContextMenu;
			m.PlacementTarget = b;
			m.IsOpen = true;
		}


		// Se encarga de mostrar el "dialog" de forma mas comoda, para no
		// tener que monter en cada evento un bloque de codigo repetitivo.
		private void show(Window dialog) {
			// Owner keeps the module window above the dashboard and closes it with the dashboard;
			// Show returns at once, so several modules can be open together.
			dialog.Owner = this;
			dialog.ShowInTaskbar = true;
			dialog.WindowState = WindowState.Maximized;
			dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			dialog.Show();
		}

		#endregion
		#region Control de menu principal de control de sesión

		private void MenuItemSalir_Click(object sender, RoutedEventArgs e) {
			// Shutdown ends the whole application, even with module windows still open.
			Application.Current.Shutdown();
		}

		private void MenuItemSessionStart_Click(object sender, RoutedEventArgs e) {
			if(!IsLogin) {
				showLogin();
			}
		}

		private void MenuItemSessionEnd_Click(object sender, RoutedEventArgs e) {

			if(IsLogin) {
				// Clears the user held by SingletonSession. Setting IsLogin to false then enables
				// Start session and disables End session before the login is offered again.
				SingletonSession.Usuario = null;
				IsLogin = false;
				MessageBox.Show("Sesión finalizada con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
				showLogin();
			}
		}

		#endregion

		#region Sub controles

		/// <summary>
		/// The catalog entries show the login dialog instead of the module while not signed in.
		/// </summary>
		private void MenuItemCatalogoProvClie_Click(object sender, RoutedEventArgs e) {
			// Returns right after showing the login, so the catalog opens only on a later click.
			if(!IsLogin) { showLogin(); return; }
			Sylania.Catalogos.DashboardCatalogos catalogos = new Sylania.Catalogos.DashboardCatalogos();
			show(catalogos);
		}

		private void MenuItemCatalogoCompras_Click(object sender, RoutedEventArgs e) {
			if(!IsLogin) { showLogin(); return; }
			Sylania.CatalogoCompras.DashboardCompras compras = new Sylania.CatalogoCompras.DashboardCompras();
			show(compras);
		}

		private void MenuItemCatalogoFacturacion_Click(object sender, RoutedEventArgs e) {
			if(!IsLogin) { showLogin(); return; }
			Sylania.CatalogoFacturacion.DashboardFacturacion factura = new Sylania.CatalogoFacturacion.DashboardFacturacion();
			show(factura);
		}

		private void MenuItemTraspasos_Click(object sender, RoutedEventArgs e) {
			if(!IsLogin) { showLogin(); return; }
			Traspasos.DashboardTraspasos traspasos = new Traspasos.DashboardTraspasos();
			show(traspasos);
		}

		private void MenuItemBUP_Click(object sender, RoutedEventArgs e) {
			if(!IsLogin) { showLogin(); return; }
			Bup.DashboardBUP bup = new Bup.DashboardBUP();
			show(bup);
		}

		private void MenuItemReportMultialmacen_Click(object sender, RoutedEventArgs e) {
			if(!IsLogin) { showLogin(); return; }
			Multialmacen.DashboardReporteMultialmacen multialmacen = new Multialmacen.DashboardReporteMultialmacen();
			show(multialmacen);
		}

		#endregion

		#region "Propiedades".
		public bool IsLogin {
			set {
				if(value != isLogin) {
					isLogin = value;
					// Keeps exactly one of the two session items enabled: End session while signed
					// in, Start session while signed out.
					miEndSession.IsEnabled = isLogin.Value;
					miStartSession.IsEnabled = !isLogin.Value;
				}
			}
			get {
				// Throws InvalidOperationException if read while the field is still null, that is,
				// before Loaded first assigns it.
				return isLogin.Value;
			}
		}
		#endregion
	}
}

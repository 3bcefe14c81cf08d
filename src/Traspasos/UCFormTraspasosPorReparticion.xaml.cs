/*
 * Builds a three-way warehouse transfer from a distribution document chosen in a link dialog, then
 * saves and prints it. On load, the dialog's first selection becomes a view model that holds three
 * transfers (CM, CB, FM) sharing one header. The controller fills in the lines, and the grid shows
 * them. setDatosHeader runs before setDatosAlmacen, so the source warehouse read from the
 * controller is replaced with ALMACEN_CD. save() asks for an observation, copies it to the three
 * transfers and hands all of them to the controller in one call. On success it calls imprimir,
 * which makes a PDF for each transfer that has lines and shows them together.
 */
using Controller.FaseII;
using Sylania.Orden;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;

namespace Sylania.Traspasos
{
    /// <summary>
    /// Lógica de interacción para UCFormTraspasosPorReparticion.xaml
    /// </summary>
    public partial class UCFormTraspasosPorReparticion : UserControl
    {
        /// <summary>
        /// When true, the public imprimir() may print even when no save has just succeeded.
        /// </summary>
        public bool IsModePreview { get; set; }
        public bool IsSave { get; set; }
        private TraspasosPorReparticionController controller;
        /// <summary>
        /// Initial search text given to the link dialog.
        /// </summary>
        const string STR_TO_SEARCH_DEFAULT = "RM-";

        public ViewModel.VMTraspasoPorReparticion VMTXReparticion { get; set; }

        /// <summary>
        /// ALMACEN_CD is the source warehouse of all three transfers; the other three are the
        /// destinations of CM, CB and FM in that order.
        /// </summary>
        const int ALMACEN_CD = 12;
        const int ALMACEN_CM = 16;
        const int ALMACEN_CB = 23;
        const int ALMACEN_FM = 26;

        public UCFormTraspasosPorReparticion()
        {
            InitializeComponent();
            controller = TraspasosPorReparticionController.getInstance();

            this.Loaded += UCFormTraspasosPorReparticion_Loaded;
        }

        /// <summary>
        /// Runs on every Loaded event, so the link dialog reopens each time the control is loaded
        /// again. Cancelling it leaves the grid empty and VMTXReparticion null, and a later save()
        /// then saves nothing.
        /// </summary>
        private void UCFormTraspasosPorReparticion_Loaded(object sender, RoutedEventArgs e)
        {
            // Reset before the dialog opens, so data from an earlier load cannot reach save() if
            // this one is cancelled.
            VMTXReparticion = null;
            dgProductos.ItemsSource = null;

            DialogEnlaceDocumentosTraspaso dialogos = new DialogEnlaceDocumentosTraspaso(STR_TO_SEARCH_DEFAULT);
            dialogos.Owner = Window.GetWindow(this);
            if(dialogos.ShowDialog() == true)
            {
                // Only the first selected distribution is used; FirstOrDefault passes null when
                // the dialog returns none.
                VMTXReparticion = new ViewModel.VMTraspasoPorReparticion(dialogos.Reparticiones.FirstOrDefault());
                VMTXReparticion.setPartidasFromReparticion();
                // Order matters: setDatosHeader sets NumeroAlmacen from the controller, and
                // setDatosAlmacen then overwrites it with ALMACEN_CD and copies that onto the
                // lines.
                setDatosHeader();
                setDatosPartidas(VMTXReparticion.Partidas);
                setDatosAlmacen();

                // Bindings read the CB transfer; the header set above is the same on all three,
                // but each has its own destination.
                this.DataContext = VMTXReparticion.traspasoCB; // DefaultData
                dgProductos.ItemsSource = VMTXReparticion.Partidas;
            }
        }

        /// <summary>
        /// Sets the source and destination of each transfer, e.g. CM leaves warehouse 12 for 16,
        /// and gives every line its transfer's source warehouse.
        /// </summary>
        private void setDatosAlmacen()
        {
            VMTXReparticion.traspasoCM.NumeroAlmacen = ALMACEN_CD;
            VMTXReparticion.traspasoCB.NumeroAlmacen = ALMACEN_CD;
            VMTXReparticion.traspasoFM.NumeroAlmacen = ALMACEN_CD;

            VMTXReparticion.traspasoCM.NumeroAlmacenDestino = ALMACEN_CM;
            VMTXReparticion.traspasoCB.NumeroAlmacenDestino = ALMACEN_CB;
            VMTXReparticion.traspasoFM.NumeroAlmacenDestino = ALMACEN_FM;

            foreach (var partida in VMTXReparticion.traspasoCM.Partidas)
            {
                partida.NumeroAlmacen = VMTXReparticion.traspasoCM.NumeroAlmacen;
            }
            foreach (var partida in VMTXReparticion.traspasoCB.Partidas)
            {
                partida.NumeroAlmacen = VMTXReparticion.traspasoCB.NumeroAlmacen;
            }
            foreach (var partida in VMTXReparticion.traspasoFM.Partidas)
            {
                partida.NumeroAlmacen = VMTXReparticion.traspasoFM.NumeroAlmacen;
            }
        }

        /// <summary>
        /// Returns false without any dialog when nothing is loaded, and also when the observation
        /// dialog is cancelled or the controller reports failure; only the last case shows the
        /// controller log.
        /// </summary>
        public bool save()
        {
            bool result = false;
            if (VMTXReparticion == null) return result;
            Observacion observacion = new Observacion();
            Window parent = Window.GetWindow(this);
            if(DialogObservaciones.showDialogObservacion(observacion, parent))
            {
                VMTXReparticion.traspasoCM.Observaciones = observacion.Content;
                VMTXReparticion.traspasoCB.Observaciones = observacion.Content;
                VMTXReparticion.traspasoFM.Observaciones = observacion.Content;
                // Line data is copied into the transfers only here, after the observation is set
                // and just before the save call.
                VMTXReparticion.copyDatosPartidas();

                // The three transfers go to the controller together and come back as one success
                // flag.
                result = controller.saveTraspasos(VMTXReparticion.traspasoCM, VMTXReparticion.traspasoCB, VMTXReparticion.traspasoFM);
                if (result)
                {
                    // Passing true lets printing go ahead even when IsModePreview is false.
                    imprimir(true);
                }
                else
                {
                    String detailsProcess = controller.getLog();
                    MessageBox.Show(string.Format("Error al guardar traspaso: {0}", detailsProcess), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            return result;
        }

        /// <summary>
        /// Prints the saved transfers and shows them together. After the first failure the
        /// remaining PDFs are not generated and no viewer is shown.
        /// </summary>
        public void imprimir(bool isSaveSuccess = false)
        {
            // Any other call is refused with a warning.
            if (IsModePreview || isSaveSuccess)
            {
                bool isPrintSuccess = true;
                // Each saved transfer took its own folio; one left with no lines was not saved, and
                // its tab stays blank.
                String pathCM = imprimir(VMTXReparticion.traspasoCM, ref isPrintSuccess);
                String pathCB = imprimir(VMTXReparticion.traspasoCB, ref isPrintSuccess);
                String pathFM = imprimir(VMTXReparticion.traspasoFM, ref isPrintSuccess);

                if (isPrintSuccess)
                {
                    // Viewer tabs follow CM, CB, FM order.
                    HostMultiPdf hostPdf = new HostMultiPdf(pathCM, pathCB, pathFM);
                    hostPdf.Owner = Window.GetWindow(this);
                    hostPdf.ShowDialog();
                }
            }
            else
            {
                MessageBox.Show("No puede realizar esta acción", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// A transfer with no lines yields "about:blank" and leaves isPrintSuccess unchanged, so it
        /// never keeps the viewer from opening.
        /// </summary>
        private string imprimir(AltaTraspasoSae traspaso, ref bool isPrintSuccess)
        {
            if (traspaso.Partidas.Count == 0) return "about:blank";
            String path = getPath(traspaso.FolioDocumento);
            // && short-circuits: once the flag is false, printPdf is skipped, but the path is
            // still returned.
            isPrintSuccess = isPrintSuccess && controller.printPdf(traspaso, path);
            return path;
        }

        /// <summary>
        /// Builds an absolute path in the application's base directory from the folio, e.g. folio
        /// "T100" gives base directory plus "T100.pdf".
        /// </summary>
        private string getPath(string folioDocumento)
        {
            string currentPath = AppDomain.CurrentDomain.BaseDirectory;
            String nameFile = String.Format("{0}.pdf", folioDocumento);
            String path = System.IO.Path.GetFullPath(currentPath + nameFile);
            return path;
        }

        /// <summary>
        /// Reads the warehouse, branch and next folio once from the controller and writes the same
        /// values into all three transfers.
        /// </summary>
        private void setDatosHeader()
        {
            int numeroAlmacen = controller.getNumeroAlmacen();
            string sucursal = controller.getSucursal();
            String folioTraspaso = controller.getFolioConsecutivo();

            VMTXReparticion.traspasoCM.NumeroAlmacen = numeroAlmacen;
            VMTXReparticion.traspasoCB.NumeroAlmacen = numeroAlmacen;
            VMTXReparticion.traspasoFM.NumeroAlmacen = numeroAlmacen;

            VMTXReparticion.traspasoCM.Sucursal = sucursal;
            VMTXReparticion.traspasoCB.Sucursal = sucursal;
            VMTXReparticion.traspasoFM.Sucursal = sucursal;

            VMTXReparticion.traspasoCM.FolioDocumento = folioTraspaso;
            VMTXReparticion.traspasoCB.FolioDocumento = folioTraspaso;
            VMTXReparticion.traspasoFM.FolioDocumento = folioTraspaso;
        }

        /// <summary>
        /// The controller completes each line in place; this is the same list the grid is later
        /// bound to.
        /// </summary>
        private void setDatosPartidas(List<AltaTraspasoSae_PartidaReparticion> partidas)
        {
            foreach (var partida in partidas)
            {
                controller.setDatosPartida(partida);
            }
        }
    }
}

/*
 * A small notification window that shows a subject and a body and places itself at the
 * bottom-right corner of the primary screen's working area. It starts below that area, then moves
 * into the corner using its measured size once layout is done. It closes from its button or when
 * its storyboard completes. ExistenNotificaciones asks the controller whether there are
 * notifications.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Controller.FaseII;

namespace Sylania.Traspasos
{
    /// <summary>
    /// Interaction logic for Toaster.xaml
    /// </summary>
    public partial class Toaster : Window
    {
        private TraspasoNotificacionesController controller;

        public Toaster(string subject, string body)
        {
            controller = TraspasoNotificacionesController.getInstance();

            var point = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
            this.Left = point.Left;
            // Until Toaster_Loaded runs, the window sits 500 units below the bottom of the working
            // area.
            this.Top = point.Bottom + 500;


            InitializeComponent();

            this.Subject = subject;
            this.Body = body;

            // Subject and Body are plain properties with no change notification, so bindings read
            // the values set just above but not later changes.
            this.DataContext = this;

            this.Loaded += Toaster_Loaded;

        }

        private void Toaster_Loaded(object sender, RoutedEventArgs e)
        {
            // Deferred to ApplicationIdle so ActualWidth and ActualHeight hold measured sizes. The
            // corner in device pixels is converted to device-independent units. For example, at
            // 150% scaling a 1920x1040 corner becomes 1280x693.3, and a 300x100 window then gets
            // Left 967 and Top 593.3.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (Action)delegate()
            {

                // Get the workingArea first
                var workArea = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;

                // Transform the real pixels into device independent pixels
                workArea = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
                var dpiXForm = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice;
                var screenRealPixels = dpiXForm.Transform(new Point(workArea.Right, workArea.Bottom));

                this.Left = screenRealPixels.X - this.ActualWidth - 13;
                this.Top = screenRealPixels.Y - this.ActualHeight;

            });
        }

        public bool ExistenNotificaciones()
        {
            return controller.existenNotificaciones();
        }

        public string Subject
        {
            get; set;
        }

        public string Body
        {
            get; set;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Storyboard_Completed(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}

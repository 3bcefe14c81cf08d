/*
 * Modal date-range picker. The window is its own DataContext so its bindings reach From and To,
 * which both start at the current date and time, and the success button closes it with
 * DialogResult true.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Facturacion
{
    /// <summary>
    /// Interaction logic for SelectorDate.xaml
    /// </summary>
    public partial class SelectorDate : Window
    {
        public SelectorDate()
        {
            InitializeComponent();
            From = DateTime.Now;
            To = DateTime.Now;

            DataContext = this;
        }

        public DateTime From { get; set; }
        public DateTime To { get; set; }
        
        private void btnSuccess_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}

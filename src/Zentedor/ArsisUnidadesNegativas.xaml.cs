/*
 * A window that shows a list of PosVsSae rows passed in by its caller; Arsis opens it for rows
 * with a negative Diferencia and for rows with a negative DiscountPrice.
 */
using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Sylania.Zentedor
{
    /// <summary>
    /// Interaction logic for ArsisUnidadesNegativas.xaml
    /// </summary>
    public partial class ArsisUnidadesNegativas : Window
    {
        List<Model.Entities.PosVsSae> pos;
        public ArsisUnidadesNegativas(List<Model.Entities.PosVsSae> pos)
        {
            InitializeComponent();
            this.pos = pos;
            Loaded += ArsisUnidadesNegativas_Loaded;
        }

        private void ArsisUnidadesNegativas_Loaded(object sender, RoutedEventArgs e)
        {
            // Binding happens on Loaded; a null list simply leaves the grid empty.
            dgPos.ItemsSource = pos;
        }
    }
}

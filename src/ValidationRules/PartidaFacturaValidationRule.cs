/*
 * Row validation rule for invoice lines: it rejects a line that isn't tied to an inventory article
 * or whose price is below its margin price, joining both messages when both checks fail.
 */
using Model;
using Model.Entities;
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Sylania.ValidationRules
{
    public class PartidaFacturaValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            ValidationResult result = ValidationResult.ValidResult;
            string error = "";
            try
            {
                // Only the first item of the binding group is checked, taken as the invoice line.
                IDocumentoBaseFactura_Partida partida = (value as BindingGroup).Items[0] as IDocumentoBaseFactura_Partida;
                if(!partida.IsAssigned)
                {
                    error += "La partida no esta asignada a un articulo del inventario.";                    
                }
                // Both prices are rounded to two decimals before comparing. For example, 10.004
                // against a margin of 10.00 passes, while 9.99 against 10.00 fails. The message
                // shows the unrounded margin.
                if(Math.Round(partida.PrecioUnitario,2) < Math.Round(partida.PrecioConMargen,2))
                {
                    error += String.Format("El precio unitario debe ser mayor o igual al margen establecido. Margen:[{0}].", partida.PrecioConMargen);                    
                }

                if(!string.IsNullOrEmpty(error))
                {
                    result = new ValidationResult(false, error);
                }                
            }
            catch(Exception ex)
            {
                // Exceptions are written to the console, and the rule then returns ValidResult.
                Console.WriteLine("Error:" +ex);
            }
            
            return result;
        }
    }
}

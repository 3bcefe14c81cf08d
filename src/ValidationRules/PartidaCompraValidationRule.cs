/*
 * WPF row validation rule for purchase-document lines: it rejects a line that isn't tied to an
 * inventory article.
 */
using Model.Entities;
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Sylania.ValidationRules
{
    public class PartidaCompraValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            ValidationResult result = ValidationResult.ValidResult;
            string error = "";
            try
            {
                // Only the first item of the binding group is checked, taken as the line
                // implementing IDocumentoBaseCompra_Partida.
                IDocumentoBaseCompra_Partida partida = (value as BindingGroup).Items[0] as IDocumentoBaseCompra_Partida;
                 if(!partida.IsAssigned)
                 {
                     error += "La partida no esta asignada a un articulo del inventario.";                    
                 }
                if(!string.IsNullOrEmpty(error))
                {
                    result = new ValidationResult(false, error);
                }                
            }
            catch(Exception ex)
            {
                // Any exception during the check is written to the console, and the result stays
                // ValidResult.
                Console.WriteLine("Error:" +ex);
            }
            
            return result;
        }
    }
}

/*
 * Row validation rule for transfer lines: a line must be tied to an inventory article, and its
 * quantity may not exceed the current stock.
 */
using Model.Entities;
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Sylania.ValidationRules
{
    public class PartidaTraspasoValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            ValidationResult result = ValidationResult.ValidResult;
            string error = "";
            try
            {
                // Only the first item of the binding group is checked, taken as the transfer line.
                AltaTraspasoSae_Partida partida = (value as BindingGroup).Items[0] as AltaTraspasoSae_Partida;

                if (!partida.IsAssigned)
                {
                    error += "La partida no esta asignada a un articulo del inventario.";
                }
                // Equal quantity and stock pass: Cantidad 5 with Existencia 5 is valid, but 6 is
                // not. When both checks fail, the two messages are appended without a separator.
                if (partida.Cantidad > partida.Existencia)
                {
                    error += "La cantidad no puede superar las existencias actuales.";
                }

                if (!string.IsNullOrEmpty(error))
                {
                    result = new ValidationResult(false, error);
                }
            }
            catch (Exception ex)
            {
                // If the check throws, the exception goes to the console and the line counts as
                // valid.
                Console.WriteLine("Error:" + ex);
            }

            return result;
        }
    }
}

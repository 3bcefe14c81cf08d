/*
 * Offers the operator list, a column's distinct values and row filtering, each reading the column
 * by name through reflection on T's public property. Values are turned into invariant-culture text
 * and trimmed. Filtering tests "contiene" first, as a case-insensitive substring match. Otherwise
 * both sides are compared as doubles when both parse, or else as ordinal case-insensitive text,
 * and the sign of that comparison goes to the operator's predicate.
 */
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Controller.FaseII
{
    /// <summary>
    /// Column filters over rows of T: a public property of T compared with a value through an operator. Two
    /// numbers compare as numbers, anything else as text without regard to case.
    /// </summary>
    public class FilterSymbolController<T>
    {
        private static FilterSymbolController<T> instance;

        /// <summary>
        /// Maps each operator to a test on the sign of a CompareTo-style result, so one comparison
        /// serves all six.
        /// </summary>
        private static readonly Dictionary<string, Func<int, bool>> comparaciones = new Dictionary<string, Func<int, bool>>
        {
            { "=", c => c == 0 }, { "<>", c => c != 0 }, { ">", c => c > 0 }, { "<", c => c < 0 }, { ">=", c => c >= 0 }, { "<=", c => c <= 0 }
        };

        private const string CONTIENE = "contiene";

        public static FilterSymbolController<T> getInstance()
        {
            return instance ?? (instance = new FilterSymbolController<T>());
        }

        public IEnumerable<Symbol> getSymbols()
        {
            return comparaciones.Keys.Concat(new[] { CONTIENE }).Select(s => new Symbol(s)).ToList();
        }

        public List<string> getUniqueValues(List<T> registros, string propName)
        {
            var propiedad = typeof(T).GetProperty(propName);
            return registros.Select(r => Convert.ToString(propiedad.GetValue(r), CultureInfo.InvariantCulture)?.Trim())
                            .Where(v => !string.IsNullOrEmpty(v)).Distinct().OrderBy(v => v).ToList();
        }

        public List<T> applyFilter(List<T> registros, Symbol symbol, string propName, string propValue)
        {
            var propiedad = typeof(T).GetProperty(propName);
            string valor = propValue.Trim();
            return registros.Where(r =>
            {
                string campo = Convert.ToString(propiedad.GetValue(r), CultureInfo.InvariantCulture)?.Trim() ?? "";
                if (symbol.Signo == CONTIENE)
                    return campo.IndexOf(valor, StringComparison.OrdinalIgnoreCase) >= 0;
                // The non-short-circuit & makes both TryParse calls run, so a and b are both
                // assigned. For example "10" against "9" compares as numbers, 10 > 9, whereas as
                // text "10" would sort before "9".
                bool numeros = double.TryParse(campo, NumberStyles.Float, CultureInfo.InvariantCulture, out double a)
                             & double.TryParse(valor, NumberStyles.Float, CultureInfo.InvariantCulture, out double b);
                int comparacion = numeros ? a.CompareTo(b) : string.Compare(campo, valor, StringComparison.OrdinalIgnoreCase);
                return comparaciones[symbol.Signo](comparacion);
            }).ToList();
        }
    }
}

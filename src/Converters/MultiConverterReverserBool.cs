using System;
using System.Windows.Data;

namespace Sylania.Converters
{
    //---------------------
    public class MultiConverterReverserBool : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool result = true;

            try
            {
                // Fewer than two values makes flag2 false, so the result is just !flag1.
                bool flag1 = (bool)values[0];
                bool flag2 = false;

                if (values.Length >= 2) // Si el segundo esta definido, tomamos el segundo, sino tomamos el flag1
                {
                    flag2 = (bool)values[1];
                }

                //  Si el primero es falso se regresa o verdadero. Si es verdadero se regresa falso.
                // Si el primero es verdadero -> !flag1 = false y el flag2 = false -> false | false = false
                // Si el primer es false -> true  | true = true
                result = !flag1 | flag2;
            }
            catch (Exception ex)
            {
                Console.WriteLine(String.Format("Error con los parametros recibidos: {0}", ex));
                // Bad input, such as a null or non-bool value or an empty array, gives false.
                result = false;
            }


            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

}

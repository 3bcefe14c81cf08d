using System;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Data.Common;

namespace Sylania.Helpers
{
    public static class MyExtensions
    {
        /// <summary>
        /// Only a negative row is repainted. When isNegative is false the row's brushes are left as
        /// they are.
        /// </summary>
        public static void paintRow(this DataGridRow row, bool isNegative)
        {
            if(isNegative)
            {
                // A new converter and brush are built on every call.
                row.Background = (SolidColorBrush)(new BrushConverter().ConvertFrom("#DD190B"));
                row.Foreground = (SolidColorBrush)(new BrushConverter().ConvertFrom("#FFF"));
            }
        }

        /// <summary>
        /// Only the Hours, Minutes and Seconds parts of the span are added, so days and
        /// milliseconds are dropped. A span of 1.02:30:00 adds 2 h 30 min, not 26 h 30 min.
        /// </summary>
        public static DateTime addTimeSpan(this DateTime date, TimeSpan time)
        {
            date = date.AddHours(time.Hours).AddMinutes(time.Minutes).AddSeconds(time.Seconds);
            return date;
        }
        /// <summary>
        /// Regresa la fecha incial de un mes en especifico
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <returns></returns>
        public static DateTime FechaInicialMes(int year, int month)
        {
            var newDate = new DateTime(year, month, 1).addTimeSpan(new TimeSpan(0, 0, 0));
            return newDate;
        }
        /// <summary>
        /// Regresa la fecha final de un mes en especial
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <returns></returns>
        public static DateTime FechaFinalMes(int year, int month)
        {
            // Adding the zero span changes nothing. For February of a leap year the result is day
            // 29 at 23:59:59, with milliseconds at zero. A month outside 1-12 throws
            // ArgumentOutOfRangeException.
            var newDate = new DateTime(year, month, DateTime.DaysInMonth(year, month)).addTimeSpan(new TimeSpan(0, 0, 0)).addTimeSpan(new TimeSpan(23, 59, 59));
            return newDate;
        }
        /// <summary>
        /// Regresa la fecha inicial del mes anterior
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <returns></returns>
        public static DateTime FechaInicialMesAnterior(int year, int month)
        {
            // AddMonths carries the year back, so month 1 gives December 1 of year - 1.
            var newDate = new DateTime(year, month, 1).addTimeSpan(new TimeSpan(0, 0, 0)).AddMonths(-1);
            return newDate;
        }
        /// <summary>
        /// Regresa la fecha final del mes anterior
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <returns></returns>
        public static DateTime FechaFinalMesAnterior(int year, int month)
        {
            var inicial = FechaInicialMesAnterior(year, month);
            // Year and month come from the previous-month start, so month 1 gives December 31 of
            // the prior year at 23:59:59.
            var newDate = new DateTime(inicial.Year, inicial.Month, DateTime.DaysInMonth(inicial.Year, inicial.Month)).addTimeSpan(new TimeSpan(0, 0, 0)).addTimeSpan(new TimeSpan(23, 59, 59));
            return newDate;
        }
        /// <summary>
        /// Regresa si la fecha introducida como parámetro es la misma que la de hoy.
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static Boolean IsFromToday(this DateTime date)
        {
            Boolean isToday = false;
            DateTime today = DateTime.Today;
            // Only the calendar parts are compared, so the time of day is ignored.
            if (today.Year.Equals(date.Year) && today.Month.Equals(date.Month) && today.Day.Equals(date.Day))
            {
                isToday = true;
            }
            return isToday;
        }

        /// <summary>
        /// Regresa si la fecha está dentro del mismo año y del mismo mes en el que estamos
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static Boolean IsFromOfTheMonth(this DateTime date)
        {
            Boolean isOnTheMonth = false;
            DateTime today = DateTime.Today;
            if (today.Year.Equals(date.Year) && today.Month.Equals(date.Month))
            {
                isOnTheMonth = true;
            }
            return isOnTheMonth;
        }

        /// <summary>
        /// Regresa si la fecha está dentro del mes anterior al que estamos
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static Boolean IsFromOfThePreviousMonth(this DateTime date)
        {
            Boolean isOfThePreviousMonth = false;
            DateTime today = DateTime.Today;
            // AddMonths crosses the year boundary, so in January this matches December of last
            // year.
            DateTime prevMonth = today.AddMonths(-1);
            if (prevMonth.Year.Equals(date.Year) && (prevMonth.Month.Equals(date.Month)))
            {
                isOfThePreviousMonth = true;
            }
            return isOfThePreviousMonth;
        }
         
        /// <summary>
        /// Focus moves on from whichever element holds keyboard focus. The key is marked handled
        /// only when focus actually moved; otherwise it keeps its default handling.
        /// </summary>
        public static void MoveNextByTabIndex(this System.Windows.Controls.Control element, KeyEventArgs e)
        {
            var direction = FocusNavigationDirection.Next;
            var request = new TraversalRequest(direction);
            var focusedElement = Keyboard.FocusedElement as System.Windows.UIElement;
            if (focusedElement != null)
            {
                if (focusedElement.MoveFocus(request))
                {
                    e.Handled = true;
                }
                else
                {
                    Console.WriteLine("Error [MoveNextByTabIndex]");
                }
            }
        }
    }
}

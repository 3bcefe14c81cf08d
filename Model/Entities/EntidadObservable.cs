using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Model.Entities
{
    /// <summary>
    /// Base of the sales documents and their lines: keeps the values of their members and, when one changes, tells a
    /// bound view to read them all again (the amounts computed from it change too).
    /// </summary>
    public abstract class EntidadObservable : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        internal readonly Dictionary<string, object> valores = new Dictionary<string, object>();

        protected T get<T>([CallerMemberName] string nombre = null)
        {
            return valores.TryGetValue(nombre, out object valor) ? (T)valor : default(T);
        }

        protected void set<T>(T valor, [CallerMemberName] string nombre = null)
        {
            valores[nombre] = valor;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }
    }
}

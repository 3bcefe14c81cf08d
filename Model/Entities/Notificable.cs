using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Model.Entities
{
    /// <summary>
    /// Base of the entities a screen edits in place: their properties keep their values here and tell the bindings
    /// when they change.
    /// </summary>
    public abstract class Notificable : INotifyPropertyChanged
    {
        internal readonly Dictionary<string, object> valores = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected T get<T>([CallerMemberName] string nombre = null)
        {
            return valores.TryGetValue(nombre, out object valor) ? (T)valor : default(T);
        }

        protected void set<T>(T valor, [CallerMemberName] string nombre = null)
        {
            valores[nombre] = valor;
            notify(nombre);
        }

        protected virtual void notify(string nombre)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nombre));
        }
    }
}

namespace Model.Entities
{
    /// <summary>
    /// Base of the sales documents and their lines: keeps the values of their members and, when one changes, tells a
    /// bound view to read them all again (the amounts computed from it change too).
    /// </summary>
    public abstract class EntidadObservable : Notificable
    {
        /// <summary>Any change may move a total, so every member is announced as changed.</summary>
        protected override void notify(string nombre)
        {
            base.notify(string.Empty);
        }
    }
}

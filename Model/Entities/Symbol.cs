namespace Model.Entities
{
    /// <summary>A comparison operator of the column filters, such as "=" or "contiene".</summary>
    public class Symbol
    {
        public Symbol(string signo)
        {
            Signo = signo;
        }

        public string Signo { get; }

        public override string ToString()
        {
            return Signo;
        }
    }
}

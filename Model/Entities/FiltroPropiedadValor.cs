namespace Model.Entities
{
    /// <summary>A column filter: a property, an operator and the value to compare with.</summary>
    public class FiltroPropiedadValor
    {
        public FiltroPropiedadValor(string propName, string propValue, Symbol symbol)
        {
            PropName = propName;
            PropValue = propValue;
            Symbol = symbol;
        }

        public string PropName { get; }
        public string PropValue { get; }
        public Symbol Symbol { get; }

        public override string ToString()
        {
            return PropName + " " + Symbol + " " + PropValue;
        }
    }
}

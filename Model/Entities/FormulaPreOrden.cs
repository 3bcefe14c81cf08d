using System;

namespace Model.Entities
{
    /// <summary>The period of sales from which a pre-order suggests the quantities to buy.</summary>
    public class FormulaPreOrden
    {
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }
}

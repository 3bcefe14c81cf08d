using System;

namespace Model.Entities
{
    /// <summary>A product change queued by the Arsis point of sale: a new product or a new price.</summary>
    public class TEMP_PROD_CHANGES
    {
        public const int ID_TYPE_ALTA_PRODUCTO = 1;
        public const int ID_TYPE_CAMBIO_PRECIO = 2;

        public int ID { get; set; }
        public string CODE { get; set; }
        public int TYPE { get; set; }
        public string DESCRIPTION { get; set; }
        public float PRICE { get; set; }
        public DateTime CREATEDATE { get; set; }
    }
}

using System;

namespace Model.Entities
{
    /// <summary>
    /// A line of an Arsis point-of-sale ticket beside the SAE product it sold (BarCode = INVE.CVE_ART): its stock,
    /// costs, tax scheme and price 1. Diferencia is the stock left once all the day's units of the product are out.
    /// </summary>
    public class PosVsSae
    {
        public int ID { get; set; }
        public int IDT { get; set; }
        public int TicketID { get; set; }
        public DateTime TicketDate { get; set; }
        public int ProductID { get; set; }
        public string ProductName { get; set; }
        public string BarCode { get; set; }
        public float Price { get; set; }
        public float DiscountPrice { get; set; }
        public int TaxID { get; set; }
        public float Unit { get; set; }
        public float Exist { get; set; }
        public float ULT_COSTO { get; set; }
        public DateTime CreateDate { get; set; }
        public float costo_prom { get; set; }
        public int cveesqimp { get; set; }
        public float precio1 { get; set; }
        public float Diferencia { get; set; }
    }
}

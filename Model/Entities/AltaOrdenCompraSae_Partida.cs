namespace Model.Entities
{
    /// <summary>
    /// A line of a SAE purchase order. With UseDescuentoEnCascada its discount is Descuento1 to Descuento4 applied one
    /// after the other, instead of Descuento.
    /// </summary>
    public class AltaOrdenCompraSae_Partida : PartidaCompraSae
    {
        public bool UseDescuentoEnCascada { get => get<bool>(); set => set(value); }
        public float CostoPromedio { get => get<float>(); set => set(value); }
        public float Descuento1 { get => get<float>(); set => set(value); }
        public float Descuento2 { get => get<float>(); set => set(value); }
        public float Descuento3 { get => get<float>(); set => set(value); }
        public float Descuento4 { get => get<float>(); set => set(value); }

        public float DescuentoEnPorcentaje => 100 * (1 - (1 - Descuento1 / 100) * (1 - Descuento2 / 100) * (1 - Descuento3 / 100) * (1 - Descuento4 / 100));
        public float DescuentoEnMoneda => Subtotal * DescuentoEnPorcentaje / 100;
        public override float PorcentajeDescuento => UseDescuentoEnCascada ? DescuentoEnPorcentaje : Descuento;

        public static AltaOrdenCompraSae_Partida FromPartidaCOMPO(PAR_COMPO partida)
        {
            return new AltaOrdenCompraSae_Partida().copyFrom<AltaOrdenCompraSae_Partida>(partida);
        }
    }
}

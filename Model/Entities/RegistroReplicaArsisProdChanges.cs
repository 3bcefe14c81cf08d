using System;

namespace Model.Entities
{
    /// <summary>Whether an Arsis product change has been applied here.</summary>
    public class RegistroReplicaArsisProdChanges
    {
        public const int NO_PROCESADO = 0;
        public const int PROCESADO = 1;

        public int IdTempProdChanges { get; set; }
        public int Procesado { get; set; }
        public DateTime Fecha { get; set; }
    }
}

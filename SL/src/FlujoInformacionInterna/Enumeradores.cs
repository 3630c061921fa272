/*
 * Enums for internal information flows: flow states coded 1 to 4 and reasons for a state coded 1
 * to 5, with zero matching neither.
 */
namespace SL.FlujoInformacionInterna
{
    public static class Enumeradores
    {
        public enum EstadosFlujoInformacion
        {
            Abierto = 1,
            EnTramite = 2,
            Cerrada = 3,
            Eliminado = 4
        }

        public enum RazonParaEstado
        {
            Abierta = 1,
            Rechazada = 2,
            EnAnalisis = 3,
            Retenida = 4,
            Resuelta = 5
        }
    }
}

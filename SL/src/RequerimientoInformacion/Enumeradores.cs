/*
 * Enums for information requests and their sends: request and send states, send mode, request and
 * operation types, source page, mass-notification destination, prior person-load status and
 * notification closing reasons. Most start at 1, but TipoEnvio and
 * TipoDestinoNotificacionMasivaRIEnvio use 0, so their default values differ from the rest.
 */
namespace SL.RequerimientoInformacion
{
    public static class Enumeradores
    {
        /// <summary>
        /// Numeric order does not group related names: Preparado is 2 but Preparando is 9, so range
        /// checks on the integer cannot select the two together.
        /// </summary>
        public enum EstadoRequerimientoInformacion
        {
            Creado = 1,
            Preparado = 2,
            Pendiente = 3,
            Enviando = 4,
            Reenviar = 5,
            EnviadoOK = 6,
            EnviadoConErrores = 7,
            Error = 8,
            Preparando = 9,
            Reiterando = 10,
            Reiterado = 11
        }

        public enum EstadoRequerimientoInformacionEnvio
        {
            Pendiente = 1,
            Enviado = 2,
            Error = 3,
            Aceptado = 4,
            Cerrado = 5,
            Remitido = 6,
            Reiterado = 7,
            RemitidoSinPersonas = 8
        }

        /// <summary>
        /// masivo is 0, so an unset TipoEnvio field or default(TipoEnvio) reads as masivo, not
        /// individual.
        /// </summary>
        public enum TipoEnvio
        {
            individual = 1,
            masivo = 0
        }

        public enum TipoRequerimientoInformacion
        {
            Rectificado = 1,
            BajoAnalisis = 2,
            RequerimientoInformación = 3,
            RequerimientoInformaciónMasivo = 4
        }

        public enum TipoOpPaginaOrigen
        {
            IOF = 1,
            CCJJ = 2,
            ROS_RFT = 3,
            Masivo = 4
        }

        public enum TipoOperacionesRequerimientoInformacion
        {
            ROS = 1,
            RFT = 2,
            IOF = 3,
            COL = 4,
            SIR = 5,
            OFICIO = 6
        }

        /// <summary>
        /// SO is 0, so the default value of this enum is SO.
        /// </summary>
        public enum TipoDestinoNotificacionMasivaRIEnvio
        {
            SO = 0,
            OC = 1,
            OCS = 2
        }

        public enum EstadoCargaPreviaPersona
        {
            NoCargada = 1,
            CargadaConInconsistencias =2,
            CargadaOK = 3
        }

        public enum MotivoCierreNotificacion
        {
            faltaRespuesta = 1,
            noDisponeDeLaDocumentacion = 2,
            documentacionRecibida = 3,
            elevadoAlMPF = 4,
            ratificadoPorSujetoObligado = 5,
            cumplido = 6,
            noCumplido = 7,
            reiterado = 8
        }
    }
}

/*
 * Holds the integer codes the application uses for states, types, origins and screens, together
 * with a few helpers that turn those codes into names or classify them. Callers usually pass plain
 * ints, so several helpers switch on casts of these enums and return an empty string or false for
 * codes they do not list. GetDescription reads the DescriptionAttribute text where members carry
 * one and falls back to the member name otherwise. Some enums repeat the same concepts with
 * different numbering, so a code is only meaningful together with the enum it came from.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace SL
{
    public static class Enumeradores
    {

        /// <summary>
        /// Starts at 0, whereas EstadoArchivosColaboracion uses 1 for Activo and 2 for Borrado. The
        /// two cannot be converted into each other by value.
        /// </summary>
        public enum EstadoArchiviOperacioExterna
        {
            Activo = 0, 
            Borrado = 1,
        }

        public enum EtapaOperacionesExternas
        {
            BajoAnalisis = 1,
            Suspendido = 2,
            Finalizado = 3
        }

        /// <summary>
        /// Codes 2, 3 and 10 are the ones EstadoOperacionFinales repeats, so EsEstadoOperacionFinal
        /// treats exactly those states as final.
        /// </summary>
        public enum EstadoOperacion
        {
            BajoAnalisis = 1,
            Archivado = 2, 
            ElevadoMinisterioPublicoFiscal = 3, 
            AgregadoOtroExpediente = 4, 
            LevantamientoSecretoFiscal = 5, 
            Impreso = 6, 
            Rectificado = 7, 
            Erronea = 8, 
            SinEstado = 9,
            RemisionJuzgadoRequirente = 10,
            Ratificado = 11,
            Suspendido = 12
        }

        /// <summary>
        /// Each value here must equal the matching EstadoOperacion code. EsEstadoOperacionFinal
        /// compares numbers only, so adding a member here makes that code count as final.
        /// </summary>
        public enum EstadoOperacionFinales
        {
            Archivado = 2,
            ElevadoMinisterioPublicoFiscal = 3,
            RemisionJuzgadoRequiriente = 10
        }

        public enum SubTipoOperacion
        {
            ROS = 1,
            ROSEV = 2
        }

        public enum Colores
        {
            Rojo = 1,
            Amarillo = 2,
            Verde = 3,
            Violeta = 4
        }

        /// <summary>
        /// Estados de OCE y Usuario OCE
        /// </summary>
        public enum EstadoNotificacion
        {
            Enviado = 1,
            Aceptado = 2,
            Cerrado = 3,
            Remitido = 4,
            Reiterado = 5
        }

        /// <summary>
        /// Estados de la Nota de Intimacion de Sujeto Obligado
        /// </summary>
        public enum EstadoNotaIntimacionSujetoObligado
        {
            Nuevo = 1,
            Enviado = 2,
            Aceptado = 3,
            Cerrado = 4,
            Vencido = 5,
            NoNotificado = 6,
            CumplioParcialmente = 7,
            NoCumplio = 8,
            Cumplio = 9
        }

        public enum EstadoOficioRequerimiento
        {
            Abierto = 1,
            Cerrado = 2
        }

        /// <summary>
        /// Both members have the value 5, so a value cast back from 5 cannot tell them apart, and
        /// ToString or GetDescription may return either name.
        /// </summary>
        public enum DiasVencimientoNotificacion
        {
            DiasNotificacionMails = 5,
            DiasNotificacionManual = 5
        }

        /// <summary>
        /// Estados de la Notificacion Masiva
        /// </summary>
        public enum EstadoNotificacionMasiva
        {
            Creado = 1,
            Preparado = 2,
            Pendiente = 3,
            Enviando = 4,
            Reenviar = 5,
            EnviadoOK = 6,
            EnviadoConErrores = 7,
            Error = 8,
            Preparando = 9
        }

        /// <summary>
        /// Starts at 1, so a zero value of this type matches no member.
        /// </summary>
        public enum EstadoNotificacionMasivaEnvio
        {
            Pendiente = 1,
            Enviado = 2,
            Error = 3,
            Recibido = 4,
            Reporto_congelados = 5,
            Reporto_sin_congelados = 6
        }

        public enum TipoNotaIntimacionSujetoObligado
        {
            NoRegistrados = 1,
            NoRegistradosSinReportarRSM = 2,
            FaltantePeriodosReportadosRSM = 3
        }

        /// <summary>
        /// Starts at 0, so a default-initialized value is SO.
        /// </summary>
        public enum TipoDestinoNotificacionMasivaEnvio
        {
            SO = 0,
            OC = 1,
            OCS = 2
        }

        /// <summary>
        /// Tipos de Operaciones SAIR
        /// </summary>
        public enum TipoOperacionesSAIR
        {
            ROS = 1,
            OFICIO = 2,
            IOF = 3,
            SIR = 4,
            RFT = 5,
            DER = 6
        }

        /// <summary>
        /// Values match the TipoOperacionesSAIR codes of the same names, so a code can be cast
        /// between the two enums without changing its meaning.
        /// </summary>
        public enum TipoOperacionOperacionesExternas
        {
            IOF = 3,
            SIR = 4,
            OFICIO = 2,
            DER = 6
        }

        /// <summary>
        /// Numbering differs from TipoOperacionesSAIR: here RFT is 2 and IOF is 3, while SAIR uses
        /// 5 for RFT and 2 for OFICIO. A code must not be reused across the two.
        /// </summary>
        public enum TipoOperacionesNotificacion
        {
            ROS = 1,
            RFT = 2,
            IOF = 3,
            COL = 4
        }

        /// <summary>
        /// Tipos de Notificacion
        /// </summary>
        public enum TipoNotificacion
        {
            Rectificado = 1,
            BajoAnalisis = 2,
            RequerimientoInformacion = 3
        }

        public enum TipoNotificacionMasiva
        {
            SolicituddeCongelamientodeIndividuosRelacionados = 1
        }

        /// <summary>
        /// There is no member for 1.
        /// </summary>
        public enum TipoFileNotificacion
        {
            SRO = 0,
            SROAdmin = 2
        }

        public enum Enumeracion_PantallaOrigen
        {
            PanelAnalista = 1,
            ListaAcciones = 2,
            BusquedaOperacionesROSRFT = 3,
            AnalisisROSDetalle = 4,
            VisualizacionActividadUsuario = 5,
            PanelActividadUsuario = 6,
            ConfiguracionAlertas = 7
        }

        /// <summary>
        /// Métodos de extensión para obtener las descripciones de enumeradores
        /// </summary>
        public static string GetDescription<T>(this T enumerationValue)
            where T : struct
        {
            Type type = enumerationValue.GetType();
            if (!type.IsEnum)
            {
                throw new ArgumentException("EnumerationValue must be of Enum type", "enumerationValue");
            }

            //Tries to find a DescriptionAttribute for a potential friendly name for the enum
            MemberInfo[] memberInfo = type.GetMember(enumerationValue.ToString());
            if (memberInfo != null && memberInfo.Length > 0)
            {
                // Only the first member found and its first DescriptionAttribute are used, and
                // inherited attributes are ignored.
                object[] attrs = memberInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (attrs != null && attrs.Length > 0)
                {
                    //Pull out the description value
                    return ((DescriptionAttribute)attrs[0]).Description;
                }
            }
            //If we have no description attribute, just return the ToString of the enum
            return enumerationValue.ToString();

        }


        /// <summary>
        /// Método para consultar si un estado de operación es que la operación está finalizada
        /// </summary>
        /// <param name="estadoId"></param>
        /// <returns></returns>
        public static Boolean EsEstadoOperacionFinal(int estadoId)
        {
            //Recorremos los valores de los estados de operacion y preguntamos si el parametro estado es igual a alguno de esos valores
            foreach (Object o in Enum.GetValues(typeof(Enumeradores.EstadoOperacionFinales)))
            {
                // Example: 2, 3 and 10 return true, while 1 (BajoAnalisis) or 12 (Suspendido) fall
                // through to false.
                if (estadoId == Convert.ToInt32(o))
                {
                    return true;
                }
            }

            return false;
        }

        public static string NombreEstadoNotificacionMasiva(int estadoId)
        {
            // Codes not listed below, such as 0, leave the result as an empty string. For listed
            // codes the result is the member name, for example 6 gives "EnviadoOK".
            string nombre = String.Empty;
            switch (estadoId)
            {
                case (int)Enumeradores.EstadoNotificacionMasiva.Creado:
                    nombre = Enumeradores.EstadoNotificacionMasiva.Creado.ToString();
                    break;

                case (int)Enumeradores.EstadoNotificacionMasiva.Preparado:
                    nombre = Enumeradores.EstadoNotificacionMasiva.Preparado.ToString();
                    break;

                case (int)Enumeradores.EstadoNotificacionMasiva.Enviando:
                    nombre = Enumeradores.EstadoNotificacionMasiva.Enviando.ToString();
                    break;

                case (int)Enumeradores.EstadoNotificacionMasiva.EnviadoOK:
                    nombre = Enumeradores.EstadoNotificacionMasiva.EnviadoOK.ToString();
                    break;

                case (int)Enumeradores.EstadoNotificacionMasiva.Pendiente:
                    nombre = Enumeradores.EstadoNotificacionMasiva.Pendiente.ToString();
                    break;

                case (int)Enumeradores.EstadoNotificacionMasiva.Reenviar:
                    nombre = Enumeradores.EstadoNotificacionMasiva.Reenviar.ToString();
                    break;

                case (int)Enumeradores.EstadoNotificacionMasiva.EnviadoConErrores:
                    nombre = Enumeradores.EstadoNotificacionMasiva.EnviadoConErrores.ToString();
                    break;

                case (int)Enumeradores.EstadoNotificacionMasiva.Error:
                    nombre = Enumeradores.EstadoNotificacionMasiva.Error.ToString();
                    break;

                case (int)Enumeradores.EstadoNotificacionMasiva.Preparando:
                    nombre = Enumeradores.EstadoNotificacionMasiva.Preparando.ToString();
                    break;
            }

            return nombre;

        }

        public static bool EsEstadoSujetoObligadoNotificacionMasiva(int estadoId)
        {
            // Only Creado (1) and Pendiente (3) return false. Every other int returns true,
            // including codes that are not defined in EstadoNotificacionMasiva.
            switch (estadoId)
            {
                case (int)Enumeradores.EstadoNotificacionMasiva.Creado:
                case (int)Enumeradores.EstadoNotificacionMasiva.Pendiente:
                    return false;
            }

            return true;
        }

        public static string NombreTipoOperacionSAIR(int tipoId)
        {
            // Any code outside 1 to 6 returns an empty string. For example, 4 gives "SIR".
            string nombre = string.Empty;
            switch (tipoId)
            {
                case (int)Enumeradores.TipoOperacionesSAIR.IOF:
                    nombre = Enumeradores.TipoOperacionesSAIR.IOF.ToString();
                    break;

                case (int)Enumeradores.TipoOperacionesSAIR.OFICIO:
                    nombre = Enumeradores.TipoOperacionesSAIR.OFICIO.ToString();
                    break;

                case (int)Enumeradores.TipoOperacionesSAIR.RFT:
                    nombre = Enumeradores.TipoOperacionesSAIR.RFT.ToString();
                    break;

                case (int)Enumeradores.TipoOperacionesSAIR.ROS:
                    nombre = Enumeradores.TipoOperacionesSAIR.ROS.ToString();
                    break;

                case (int)Enumeradores.TipoOperacionesSAIR.SIR:
                    nombre = Enumeradores.TipoOperacionesSAIR.SIR.ToString();
                    break;

                case (int)Enumeradores.TipoOperacionesSAIR.DER:
                    nombre = Enumeradores.TipoOperacionesSAIR.DER.ToString();
                    break;
            }

            return nombre;
        }

        /// <summary>
        /// Zero-based, while TipoAccionista and TipoPersonaSROAdmin number persona física from 1,
        /// so the same concept has different codes in each enum.
        /// </summary>
        public enum TipoPersona
        {
            personaFisica = 0, personaJuridica = 1
        }

        public enum TipoAccionista
        {
            personaFisica = 1, personaJuridica = 2, 
            Otros = 3
        }
        
        /// <summary>
        /// Numbering differs from TipoOperacionesSAIR: here OFICIO is 4, IOF is 5, SIR is 6 and DER
        /// is 9. Codes 15 to 19 are unused and ROSSF sits at 20.
        /// </summary>
        public enum TipoTransaccion
        {
            ROS = 1, RFT = 2, RSM = 3,
            OFICIO = 4, IOF = 5, SIR = 6, CCJJ = 7,
            SUMARIO = 8, DER = 9, CAUTELAR = 10,
            CONGELAMIENTO = 11, RIMASIVO = 12, RIINDIVIDUAL = 13,
            CJP = 14,
            ROSSF = 20
        }

        /// <summary>
        /// Conversor.validarTipoDocumento applies the integer DNI check to codes 1, 2 and 3. Every
        /// other code, including 99, only gets the letters-and-digits check.
        /// </summary>
        public enum TipoDocumento
        {
            Documento_Nacional_de_Identidad = 1,
            Libreta_de_Enrolamiento = 2,
            Libreta_Cívica = 3,
            Cédula_Mercosur = 4,
            Pasaporte = 5,
            Pasaporte_EXT = 6,
            Documento_EXT = 7,
            Identificador_Tributario = 8,
            Sin_tipo_de_documento = 99
        }

        public enum TipoValor
        {
            Int = 1, BigInt = 2, String = 3, Date = 4, List = 5
        }

        /// <summary>
        /// Same names and values as TipoRelacionTransaccion, so the two can be converted by value.
        /// </summary>
        public enum TipoRelacionOperacionesRelacionadas
        {
            ROS_SRO = 1, ROS_SAIR = 2, OFICIO_SAIR = 3, IOF_SAIR = 4, SIR_SAIR = 5,
            RSM_SRO = 6, RFT_SRO = 7, RFT_SAIR = 8,
            RSM_previo_SRO = 9, CCJJ_CCJJ = 10, // Legajos Multiples
            OFICIO_SRO = 11, IOF_SRO = 12, SIR_SRO = 13, CCJJ_SRO = 14, SUMARIO_SRO = 15
        }

        public enum TipoMotivoBajaPersona
        {
            Sumarios = 1
        }


        public enum IntercambioDeInformacion
        {
            OrganismosDeContralorEspecificos = 1,
            OrganismosDeContralorEspecificosAOrganismosSimilares = 2,
            OrganismosSimilaresExtranjeros = 3
        }

        public enum IntercambioDeInformacionAreasInternas
        {
            DAJ = 1,
            DRAS = 2,
            DA = 3, 
            Supervision = 4,
            DFCI = 5,
            DCRN = 6
        }

        public enum TipoEstadoIntercambio
        {
            Creado = 1,
            Enviado = 2,
            Recibido = 3, 
            Contestado = 4,
            Confirmado = 5,
            Cerrado = 6
        }
        public enum TipoSujetoIntercambio
        {
            Origen = 1,
            Destino = 2,
            OrigenDestino = 3
        }

        /// <summary>
        /// Repeats AplicacionOrigen with the same values 1 to 3 and adds SROMigrator as 4.
        /// </summary>
        public enum AplicacionOrigenSRO
        {
            Online = 1,
            Masivo = 2,
            Manual = 3,
            SROMigrator = 4
        }

        public enum AccionPersonaIntercambio
        {
            Creada = 1,
            Editada = 2,
            Eliminada = 3
        }
        public enum TipoRequerimientoPersonaIntercambio
        {
            Solicitud = 1,
            Respuesta = 2
        }

        public enum TipoPersonaSROAdmin
        {
            Persona_Fisica = 1,
            Persona_Juridica = 2,
            Persona_Fisica_Extranjera = 3,
            Persona_Juridica_Extranjera = 4,
            Persona_Fisica_Vinculada = 5,
            Persona_Juridica_Vinculada = 6,
            Persona_Fisica_Sistematico = 7,
            Persona_Juridica_Sistematico = 8 
        }

        public enum TipoRolColaboracion
        {
            SROSupervisorCCJJ = 0, SROUsuarioCCJJ = 1, SROAdministrativoCCJJ = 2
        }


        public enum EstadoColaboracion
        {
            cargada = 1, enTramite = 2, archivada = 3, iniciada = 4
        }

        public enum TipoArchivoAdjuntoColaboracion
        {
            colaboracion = 1, informe = 2, oficio = 3, requerimientoDeInformacion = 4
        }

        public enum EstadoArchivosColaboracion
        {
            Activo = 1,
            Borrado = 2
        }

        /// <summary>
        /// Members with a Description return that text from GetDescription instead of the
        /// identifier.
        /// </summary>
        public enum OpcionesInformeRevisor
        {
            [Description("Adecuado")]
            Adecuado = 1, 
            [Description("Adecuado con necesidad de mejoras")]
            AdecuadoConNecesidadMejoras = 2, 
            [Description("Inadecuado")]
            Inadecuado = 3,
            [Description("Fuera del alcance")]
            FueraDelAlcance = 4 
        }

        public enum SupExpdienteEstado
        {
            [Description("Ingresado")]
            Ingresado = 1,
            [Description("Finalizado")]
            Finalizado = 2,
            [Description("Acciones Correctivas")]
            AccionCorrectiva = 3,
            [Description("Finalizado - Acciones Correctiva")]
            FinalizadoAccionCorrectiva = 4,
            [Description("Inactivo por error de carga")]
            Inactivo = 5
        }

        public enum SupExpdienteCursoDeAccion
        {
            [Description("Archivo")]
            Archivo = 1,
            [Description("Sumario (Plan de Regularización)")]
            Sumario = 2,
            [Description("Acciones Correctivas – Archivo")]
            AccionCorrectivaArchivo = 3,
            [Description("Acciones Correctivas - Sumario")]
            AccionCorrectivaSumario = 4,
            [Description("Acumulado")]
            Acumulado = 5,
            [Description("Archivo - Con Recomendaciones")]
            ArchivoConRecomendaciones = 6,
            [Description("Devuelto al OCE")]
            DevueltoAlOCE = 7,

        }
        public enum SupMacCursosdeAccion
        {
            [Description("AC/PR - Archivo")]
            archivo = 1,
            [Description("AC/PR - Sumario")]
            sumario = 2,
            [Description("AC - Aplicadas por el OCE")]
            aplicadasOCE = 3,
        }
        
        /// <summary>
        /// This enum has no Description attributes, so GetDescription returns the lowercase member
        /// names as they are.
        /// </summary>
        public enum SupMacEstado
        {
            pendiente = 1,
            docEnAnalisis = 2,
            finalizado= 3,
            inactivo= 4,
        }

        public enum SupMacIncumplimientoVerificacionEstado
        {
            [Description("Cumplido")]
            cumplido = 1,
            [Description("No Cumplido")]
            noCumplido = 2,
            [Description("No presentado")]
            noPresentado = 3,
        }

        /// <summary>
        /// Codes differ from SupMacIncumplimientoVerificacionEstado, where cumplido is 1; here
        /// cumplido is 3.
        /// </summary>
        public enum SupMacIncumplimientoEstado
        {
            enTramite = 1,
            pendiente = 2,
            cumplido = 3,
            noCumplido = 4,
            noPresentado = 5,
        }
        
        public enum AplicacionOrigen
        {
            Online = 1,
            Masivo = 2,
            Manual = 3
        }

        public enum ModoFuncionamiento
        {
            Lectura = 1,
            Creacion = 2,
            Modificacion = 3,
            Impresion = 4
        }

        public enum ModoVisualizacion
        {
            SoloLectura = 0,
            Edicion = 1
        }

        public enum TipoRelacionTransaccion
        {
            ROS_SRO = 1,
            ROS_SAIR = 2,
            OFICIO_SAIR = 3,
            IOF_SAIR = 4,
            SIR_SAIR = 5,
            RSM_SRO = 6,
            RFT_SRO = 7,
            RFT_SAIR = 8,
            RSM_previo_SRO = 9,
            CCJJ_CCJJ = 10, // Legajos Multiples
            OFICIO_SRO = 11,
            IOF_SRO = 12,
            SIR_SRO = 13,
            CCJJ_SRO = 14,
            SUMARIO_SRO = 15
        }

        /// <summary>
        /// The Description texts do not always repeat the identifier. Pendiente is shown as "Nueva
        /// sanción" and PaseAJuridicos as "Pendiente de resolución de jurídicos".
        /// </summary>
        public enum SancionEstado
        {
            [Description("Nueva sanción")]
            Pendiente = 1,
            [Description("Pendiente de resolución de jurídicos")]
            PaseAJuridicos = 2,
            [Description("No sancionado")]
            NoSancionado = 3,
            [Description("Sancionado")]
            Sancionado = 4,
            [Description("Sanción suspendida")]
            SancionSuspendida = 5,
            [Description("Sanción rectificada")]
            SancionRectificada = 6,
            [Description("Sanción cumplida")]
            SancionCumplida = 7
         }

        public enum TipoSancionesRevisor
        {
            [Description("Llamado de atención")]
            LlamadoDeAtencion = 1,
            [Description("Suspensión")]
            Suspension = 2, 
            [Description("Exclusión")]
            Exclusion = 3 
        }

        public enum InformeRevisorEstado
        {
            Borrador = 1,
            Enviado = 2
        }

    }
}

/*
 * Defines three enums with explicit integer codes for analysis actions: their state, their type,
 * and the kind of operation they relate to. Each one starts at 1, so the default value 0 matches
 * no member.
 */
namespace SL.AccionesAnalisis
{
    public static class Enumeradores
    {
        public enum EstadosAccionesAnalisis
        {
            Asignada = 1,
            EnProceso = 2,
            Cerrada = 3
        }

        /// <summary>
        /// Member names keep their accented letters, so Enum.ToString and Enum.Parse use those
        /// exact spellings, such as Evaluación_calidad for 8.
        /// </summary>
        public enum TiposAccionesAnalisis
        {
            Informado_remitido_Juzgado_Pedido_por_Oficio = 1,
            Informado_remitido_Físcalia_Pedido_por_Oficio = 2,
            Informado_marco_SIR = 3,
            Informado_tratado_remitido_marco_COL = 4,
            Informado_marco_DEE =5,
            Vinculado_otro_expediente = 6,
            Tratado_SISA = 7,
            Evaluación_calidad = 8,
            Informado_Ministerio_Publico_Fiscal = 9,
            Informado_a_un_Juzgado =10
        }

        public enum TiposOperacionesAccionesAnalisis
        {
            ROS_SRO = 1,
            RFT_SRO = 2,
            IOF_SRO = 3,
            ROS_SAIR = 4,
            RFT_SAIR = 5,
            IOF_SAIR = 6,
            OFICIO = 7,
            SIR = 8,
            COL = 9,
            DEE = 10
        }

    }
}

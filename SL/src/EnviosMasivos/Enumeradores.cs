/*
 * Defines the enums for mass sends: whether a report is for freezing or for informing, whether it
 * is a freeze or an unfreeze, and a long catalogue of operation types keyed by explicit integer
 * codes. Every enum here starts at 1, so an uninitialised field holds 0, which has no named
 * member. Because the codes are set explicitly, adding or reordering members leaves existing
 * values unchanged. Changing a number, however, changes which member an existing integer converts
 * to.
 */
namespace SL.EnviosMasivos
{
    public static class Enumeradores
    {
        /// <summary>
        /// Only 1 and 2 are named. Casting any other integer, such as 0 or 3, still compiles and
        /// yields an unnamed value that Enum.IsDefined reports as undefined.
        /// </summary>
        public enum AlcanceReporte
        {
            congelar = 1,
            informar = 2,
        }

        /// <summary>
        /// Values 1 and 2 are the only named ones. The trailing comma after the last member is
        /// allowed by C# and has no effect.
        /// </summary>
        public enum TipoCongelamiento
        {
            congelamiento = 1,
            descongelamiento = 2,
        }

        /// <summary>
        /// Codes are not contiguous: 4, 5, 40, 41, 66 and 74 are unused, and the highest is 84. A
        /// cast from an unused code gives an unnamed value whose ToString returns the digits; for
        /// example, (TipoOperaciones)40 prints 40.
        /// </summary>
        public enum TipoOperaciones
        {
            /// <summary>
            /// ToString returns the member name with its underscores, so this member prints as
            /// Lavado_de_activos_ROS rather than as a spaced label.
            /// </summary>
            Lavado_de_activos_ROS = 1,
            Operaciones_en_efectivo_realizadas_ante_escribanos = 2,
            Operacion_de_prueba_listas_externas_y_relacionadas = 3,
            /// <summary>
            /// The code jumps from 3 to 6 here, so 4 and 5 have no member.
            /// </summary>
            Reporte_de_financiamiento_terrorista_RFT = 6,
            Rescates_anticipados_de_seguros_de_vida_y_o_retiro = 7,
            Cesion_y_Constitucion_de_Sociedades = 8,
            Compraventa_de_inmuebles = 9,
            Constitucion_de_Fideicomisos = 10,
            Estados_contables_auditados = 11,
            Certificaciones = 12,
            Expedicion_de_cedulas_azules_de_automotores = 13,
            Cesion_de_prendas_de_automotores = 14,
            Compraventa_de_oro_o_plata = 15,
            Compraventa_de_joyas_o_antigüedades = 16,
            Compraventa_de_obras_de_arte = 17,
            Sucursales_de_sociedades_constituidas_en_el_exterior = 18,
            Personas_fisicas_que_participan_en_la_constitucion_y_u_organo_de_administracion_de_cinco_o_mas_personas_juridicas = 19,
            Fundaciones_o_personas_juridicas_sin_fines_de_lucro___Inscripciones = 20,
            Sociedades_que_comparten_mismo_domicilio = 21,
            Servicios_contratados_por_personas_fisicas = 22,
            Consumos_locales_con_tarjetas_de_credito_emitidas_en_el_exterior = 23,
            Emision_de_tarjetas_prepagas_que_no_sean_recargables = 24,
            Tarjetas_de_credito_que_registren_consumos_mensuales_superiores_a_40_000_o_anticipos_de_pago_de_gastos_antes_de_su_acreditacion = 25,
            Clientes_que_registran_tres_o_mas_planes = 26,
            Precancelacion_de_operaciones_de_capitalizacion_y_ahorro = 27,
            Cambio_de_beneficiarios_y_o_cesiones_de_planes_de_capitalizacion_y_ahorro = 28,
            Inscripciones_de_usufructo_vitalicio_de_inmuebles = 29,
            Inscripciones_de_compraventa_de_inmuebles = 30,
            Apostadores_que_efectuen_cambio_de_fichas_o_equivalentes_utilizados_en_juegos_de_paño = 31,
            Apostadores_que_efectuen_cobranzas_de_de_premios_o_cambio_de_valores = 32,
            Entidades_Financieras___Cliente_Persona_Fisica = 33,
            Entidades_Financieras___Cliente_Persona_Juridica = 34,
            Fundaciones_o_personas_juridicas_sin_fines_de_lucro___Aumentos_de_Capital = 35,
            /// <summary>
            /// Test is an ordinary member with code 36 and converts like any other.
            /// </summary>
            Test = 36,
            Donaciones_en_dinero_o_en_especies_valuado_al_valor_de_plaza = 37,
            Sin_Movimientos = 38,
            Remesas_de_fondos_o_giros_de_divisas = 39,
            /// <summary>
            /// Numbering resumes at 42 after 39, which leaves 40 and 41 unnamed.
            /// </summary>
            Operaciones_sobre_inmuebles_ubicados_en_zona_de_frontera = 42,
            Constitucion_de_Sociedades = 43,
            Cesion_de_Sociedades = 44,
            /// <summary>
            /// The trailing 2 makes this a separate member with code 45, distinct from
            /// Constitucion_de_Sociedades at 43, so the two never compare equal.
            /// </summary>
            Constitucion_de_Sociedades2 = 45,
            Reinscripcion_o_cancelacion_anticipada_de_prendas_de_automotores = 46,
            Anticipos_de_pago_de_gastos_antes_de_su_acreditacion_de_tarjetas_de_credito_corporativas = 47,
            Pago_anticipado_de_gastos_antes_de_su_acreditacion = 48,
            Consumo_mensual_de_tarjetas_de_credito = 49,
            Consumo_mensual_de_tarjetas_de_credito_corporativas = 50,
            Recepcion_de_Transferencias_o_Cesiones_de_Derechos_Federativos = 51,
            Remision_de_Transferencias_o_Cesiones_de_Derechos_Federativos = 52,
            Transferencias_o_Cesiones_de_Derechos_Economicos_Derivados_de_Derechos_Federativos = 53,
            Prestamos_onerosos_o_no_que_reciba_la_AFA_o_los_clubes_de_futbol = 54,
            Operaciones_de_compraventa_de_inmuebles_superiores_a_800_mil_o_su_equivalente_en_otras_monedas_o_especies = 55,
            Contratos_de_alquiler_o_arrendamiento_de_bienes_inmuebles_por_montos_iguales_o_superiores_a_15_mil_mensuales = 56,
            Alta_de_clientes_que_operan_por_un_monto_anual_superior_a_60_mil = 57,
            Aporte_intregacion_y_suscripcion_de_capital_complementario_por_montos_superiores_a_60_mil = 58,
            Recepcion_de_Transferencias_o_Cesiones_de_Derechos_Federativos_Titularidad = 59,
            Remision_de_Transferencias_o_Cesiones_de_Derechos_Federativos_Titularidad = 60,
            Titularidad_de_la_totalidad_de_los_derechos_economicos_derivados_de_los_derechos_federativos_de_todos_los_jugadores = 61,
            /// <summary>
            /// This is also separate from the similarly named member at code 54, with its own code
            /// 62.
            /// </summary>
            Prestamos_onerosos_o_no_que_reciba_la_AFA_o_los_clubes_de_futbol2 = 62,
            Totalidad_de_los_derechos_economicos_derivados_de_los_derechos_federativos = 63,
            Ascensos_a_la_Primera_B_Nacional_y_Descensos_de_la_Primera_B_Nacional = 64,
            Transferencias_o_Cesiones_de_Derechos_Federativos_Titularidad = 65,
            /// <summary>
            /// Code 66 is skipped, so 65 is followed by 67.
            /// </summary>
            Reporte_de_Registracion_y_Cumplimiento = 67,
            Operaciones_Efectuadas_con_Monedas_Virtuales = 68,
            Compraventa_de_inmuebles_con_Exteriorizacion_Voluntaria_Ley_26_860 = 69,
            ROS_Sinceramiento_fiscal___Ley_27_260 = 70,
            Adquisicion_de_automotores = 71,
            Reporte_de_transaccion_en_efectivo_RTE = 72,
            Reporte_de_transferencias_internacionales_RTI = 73,
            /// <summary>
            /// Code 74 is skipped between 73 and 75.
            /// </summary>
            Reporte_de_transaccion_en_efectivo_operaciones_de_cambio_RTEOC = 75,
            Operaciones_vinculadas_a_contrabando_y_o_trafico_de_armas_y_trafico_de_estupefacientes = 76,
            RTI_de_Valores_Negociables = 77,
            Cuentas_comitentes = 78,
            Seguros_Patrimoniales = 79,
            Pago_de_siniestros = 80,
            Anulada = 81,
            Identificacion_de_tarjetas_de_credito_y_titulares_vinculados_a_cada_cuenta = 82,
            Consolidado_de_transacciones_con_tarjetas_de_credito = 83,
            Consolidado_de_anticipos_de_gastos_antes_de_su_acreditacion_o_ingreso_de_fondos_para_futuros_consumos_de_tarjetas_de_credito = 84
        }
    }
}

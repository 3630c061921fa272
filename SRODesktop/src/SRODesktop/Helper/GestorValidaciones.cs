/*
 * Validation rules for form data: most methods return an empty string when the data passes and a
 * Spanish message when it fails, so callers can concatenate the results. Most public methods take
 * a Dictionary<string, object> and read its entries by position with ElementAt. The order in which
 * a caller adds field values and DataTable grids therefore decides what each entry means. The keys
 * serve mainly as labels in messages and, in a few methods, as column names. The overloads that
 * take string[] parameters and object[] parametros repack their input into such a dictionary:
 * "Tabla.Columna" strings are split to get column names, and parametros[0] must itself be a
 * dictionary, read through getKeyValuePair. One shared instance is exposed through GetInstance,
 * and InvocarMetodoDinamico calls its methods by name through reflection.
 */
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Linq;
using static SL.Enumeradores;
using System;
using System.Globalization;

namespace SRODesktop.Helper
{
    public class GestorValidaciones
    {
        /// <summary>
        /// Created once, when the type is first initialised. The private constructor keeps it the
        /// only instance, and both GetInstance and InvocarMetodoDinamico hand out or use this same
        /// object.
        /// </summary>
        private static readonly GestorValidaciones _instance = new GestorValidaciones();

        // Métodos Publicos

        /// <summary>
        /// Constructor vacío.
        /// </summary>
        GestorValidaciones()
        { }

        /// <summary>
        /// Singleton de este gestor de validaciones.
        /// </summary>
        public static GestorValidaciones GetInstance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Looks up a public method of this class by its exact name, invokes it on the shared
        /// instance with methodParams as the argument array, and returns its result (a message
        /// string for most validations) through result. methodParams must match that method's
        /// parameters in count and type, e.g. a one-element array holding a Dictionary&lt;string,
        /// object&gt; for ValidarCUIT; otherwise Invoke throws.
        /// </summary>
        public void InvocarMetodoDinamico(string MethodName, object[] methodParams, out object result)
        {
            // GetMethod(string) searches public instance and static methods. For an unknown name
            // it returns null, and the next line then throws NullReferenceException. For a name
            // shared by several public overloads, such as ValidarMaxOcurrs, it throws
            // AmbiguousMatchException.
            MethodInfo methodInfo = GetInstance.GetType().GetMethod(MethodName);
            result = methodInfo.Invoke(GetInstance, methodParams);
        }

        /// <summary>
        /// Requires the first entry's value when the second entry names the role "tomador" or
        /// "vida". Entry 0 is the field, and its key is the label. Entry 1 is the role. An optional
        /// entry 2 switches the check off when its value is empty. Example: {Campo: "", Rol:
        /// "Vida"} gives the required-field message, while {Campo: "", Rol: "Vida", Tomador: ""}
        /// gives "". Any count other than two or three returns the parameter-count message.
        /// </summary>
        public string ValidarObligatoriedadSegunRolSeguro(Dictionary<string, object> param)
        {
            if (param.Count == 2 || param.Count == 3)
            {
                // ToString on a null value throws, so every entry must hold a non-null value, as
                // in most methods of this class.
                string value = param.ElementAt(0).Value.ToString();
                string label = param.ElementAt(0).Key;
                string titular = param.ElementAt(1).Value.ToString();
                bool validar = true;
                if (param.Count > 2)
                {
                    string tomadorVal = param.ElementAt(2).Value.ToString();
                    validar = !string.IsNullOrEmpty(tomadorVal);
                }
                // The role match is exact after lowercasing, with no trimming: " vida" does not
                // match, and the method returns "" without requiring anything.
                string[] aRoles = {"tomador","vida"};
                if (!aRoles.Contains(titular.ToLower()))
                {
                    return "";
                }
                // IsEmptyValue also treats text containing "elegir..." and a lone "+" as empty, so
                // an untouched combo box counts as missing.
                if (validar && IsEmptyValue(value))
                {
                    return string.Format("El campo <{0}> es requerido. ", FormatearLabel(label));
                }
                return "";
            }
            return "La función de ValidarObligatoriedadSegunRolSeguro posee una cantidad de parámetros incorrecta.";
        }

        /// <summary>
        /// Checks a set of address fields only when the role (entry 0) is tomador or vida and the
        /// country (entry 1) is Argentina. Every entry from position 2 on is a field that must be
        /// filled. Each empty one adds its own line, so several missing fields give several
        /// messages. Example: role "Tomador", country "ARGENTINA", Calle = "" and Numero = "10"
        /// yield one message, for Calle.
        /// </summary>
        public string ValidarDomicilioArSegunRolSeguro(Dictionary<string, object> param)
        {
            if (param.Count < 3)
            {
                return "La función de ValidarDomicilioArSegunRolSeguro posee una cantidad de parámetros incorrecta.";
            }
            string msg = "";
            string titular = param.ElementAt(0).Value.ToString();
            string pais = param.ElementAt(1).Value.ToString().ToLower();
            string[] aRoles = { "tomador", "vida" };
            // The country comparison is an exact match after lowercasing. A blank country is
            // therefore not Argentina, and nothing is required.
            bool bIsPaisArgentina = pais.Equals("argentina");

            if (!aRoles.Contains(titular.ToLower()) || !bIsPaisArgentina)
            {
                return "";
            }

            for (int i = 2; i < param.Count; i++)
            {
                string value = param.ElementAt(i).Value.ToString();
                string label = param.ElementAt(i).Key;
                if (IsEmptyValue(value))
                {
                    // The separator appended here is the two characters backslash and n, not a
                    // line break.
                    msg += string.Format("El campo <{0}> es requerido.{1}", FormatearLabel(label),"\\n");
                }
            }
            return msg;
        }

        /// <summary>
        /// Counterpart of the Argentine address check. The same fields from position 2 on are
        /// required when the role is tomador or vida and the country is filled in with anything
        /// other than Argentina.
        /// </summary>
        public string ValidarDomicilioExtSegunRolSeguro(Dictionary<string, object> param)
        {
            if (param.Count < 3)
            {
                return "La función de ValidarDomicilioArSegunRolSeguro posee una cantidad de parámetros incorrecta.";
            }
            string msg = string.Empty;
            string titular = param.ElementAt(0).Value.ToString();
            string pais = param.ElementAt(1).Value.ToString().ToLower();
            string[] aRoles = { "tomador", "vida" };
            // Despite its name, bIsPaisArgentina is true here for a foreign, non-empty country.
            // "uruguay" gives true; "argentina", "" and any text containing "elegir..." give
            // false.
            bool bIsPaisArgentina = !pais.Equals("argentina") && !IsEmptyValue(pais);

            if (!aRoles.Contains(titular.ToLower()) || !bIsPaisArgentina)
            {
                return "";
            }

            for (int i = 2; i < param.Count; i++)
            {
                string value = param.ElementAt(i).Value.ToString();
                string label = param.ElementAt(i).Key;
                if (IsEmptyValue(value))
                {
                    msg += string.Format("El campo <{0}> es requerido.{1}", FormatearLabel(label), "\\n");
                }
            }
            return msg;
        }

        /// <summary>
        /// Enforces a chain of optional fields: whenever the field at position i (i &gt;= 2) is
        /// filled, the field just before it must be filled too. The loop walks backwards from the
        /// last entry and collects one message per broken link. Entry 0 is never compared, and
        /// entry 1 only as the predecessor of entry 2. Example: [x, Piso = "", Depto = "B"] gives
        /// "Debe completar el campo &lt;Piso&gt; cuando completa Depto.".
        /// </summary>
        public string ValidarDomicilioOpcional(Dictionary<string, object> param)
        {
            if (param.Count < 2)
            {
                return "La función de ValidarDomicilioOpcional posee una cantidad de parámetros incorrecta.";
            }

            string msg = string.Empty;

            // The loop stops after i == 2, so (1,2) is the last pair checked. With exactly two
            // entries the loop does not run and the result is "".
            for (int i = param.Count - 1; i > 1; i--)
            {
                string value = param.ElementAt(i).Value.ToString();
                string label = param.ElementAt(i).Key;
                KeyValuePair<string, object> keyAnterior = param.ElementAt(i - 1);

                if (!IsEmptyValue(value) && IsEmptyValue(keyAnterior.Value.ToString()))
                {
                    msg += string.Format("Debe completar el campo <{0}> cuando completa {1}.{2}", FormatearLabel(keyAnterior.Key), FormatearLabel(label), "\\n");
                }
            }
            return msg;
        }

        /// <summary>
        /// Ties the first field's value to whether the caución grid (entry 1, a DataTable) has
        /// rows. With rows, the field must equal "No aplica" in any case, and the table in entry 2
        /// may have no row whose Rol_en_el_contrato is "Titular del bien". Without rows, "No
        /// aplica" is not allowed. ValidarAsegurados also calls this once per insured person, with
        /// a dictionary it builds itself.
        /// </summary>
        public string ValidarCaucion(Dictionary<string, object> param)
        {
            if (param.Count < 3)
            {
                return "La función de ValidarCaucion posee una cantidad de parámetros incorrecta.";
            }

            string msg = string.Empty;
            string valor = param.ElementAt(0).Value.ToString().ToLower();
            string label = FormatearLabel(param.ElementAt(0).Key);
            // The as-cast yields null if entry 1 is not a DataTable, and the Rows access below
            // then throws, so callers must pass a table here.
            var tbl = param.ElementAt(1).Value as DataTable;
            string aplica = "No aplica";
            if (tbl.Rows.Count > 0)
            {
                if (param.Count > 2)
                {
                    DataTable tabla = param.ElementAt(2).Value as DataTable;
                    // An empty third table, such as the one ValidarAsegurados supplies, has no
                    // rows, so no column lookup happens and this check finds nothing.
                    IEnumerable<DataRow> rows = getRowsByCondition(tabla, "Rol_en_el_contrato", "Titular del bien");
                    if (rows.Count() > 0)
                    {
                        msg += string.Format("Cuando se carga <{0}> en <{1}>, no se debe cargar datos en <{2}> que posean el elemento <{3}>=[{4}]. ",
                            FormatearLabel(tbl.TableName), FormatearLabel(param.ElementAt(1).Key), FormatearLabel(param.ElementAt(2).Key), FormatearLabel("Rol_en_el_contrato"), "Titular del bien");
                    }
                }
                // Example: the grid has one row and the field holds "Si". "si" differs from "no
                // aplica", so the message asking for [No aplica] is added after any Titular del
                // bien message.
                if (valor != aplica.ToLower())
                {
                    msg += string.Format("Cuando se carga <{0}> en <{1}>, el valor del campo <{2}> debe ser [{3}]. ",
                        FormatearLabel(tbl.TableName), FormatearLabel(param.ElementAt(1).Key), label, aplica);
                }
            }
            else
            {
                // Without caución rows, a field holding "No aplica" in any case gets the message;
                // any other value passes.
                if (valor == aplica.ToLower())
                {
                    msg += string.Format("El valor [{0}] del elemento <{1}> sólo se permite en caso de cargarse <{2}> en <{3}>. ",
                        valor, FormatearLabel(param.ElementAt(0).Key), FormatearLabel(tbl.TableName), FormatearLabel(param.ElementAt(1).Key));
                }
            }
            return msg;
        }

        /// <summary>
        /// Reads the premium and coverage columns from the first row of dtBien and forwards them to
        /// ValidarPrima, together with the duration type taken from position 0 of the dictionary in
        /// parametros[0]. parameters[1] and parameters[2] must be "Tabla.Columna" strings, and only
        /// the part after the first dot is used. An empty table yields "" without touching the
        /// columns.
        /// </summary>
        public string ValidarPrimaSeguros(DataTable dtBien, string[] parameters, object[] parametros)
        {
            if (dtBien.Rows.Count == 0)
            {
                return string.Empty;
            }

            string msg = string.Empty;
            string colPrima = parameters[1].Split('.')[1];
            string colTipoCobertura = parameters[2].Split('.')[1];
            string valPrima = dtBien.Rows[0][colPrima].ToString();
            string valTipoCobertura = dtBien.Rows[0][colTipoCobertura].ToString();
            KeyValuePair<string, object> keyTipoDuracion = getKeyValuePair(parametros, 0);
            // With an empty coverage cell nothing is forwarded, so a missing coverage never
            // produces a premium message.
            if (!string.IsNullOrEmpty(valTipoCobertura))
            {
                // Insertion order matters, because ValidarPrima reads duration, premium and
                // coverage at positions 0, 1 and 2. Add throws if two of these keys coincide, e.g.
                // if the duration key equals the premium column name.
                Dictionary<string, object> val = new Dictionary<string, object>();
                val.Add(keyTipoDuracion.Key, keyTipoDuracion.Value);
                val.Add(colPrima, valPrima);
                val.Add(colTipoCobertura, valTipoCobertura);
                msg += ValidarPrima(val);
            }


            return msg;
        }

        /// <summary>
        /// When the duration value is "individual" in any case, the premium must be strictly less
        /// than the coverage value, both parsed as long. Values that do not parse fall back to 0,
        /// so two blank values give 0 &gt;= 0 and produce the message. Example: premium "1500" and
        /// coverage "1000" give 1500 &gt;= 1000, and the message quotes both raw values.
        /// </summary>
        public string ValidarPrima(Dictionary<string, object> valores)
        {
            if (valores.Count < 3)
            {
                // With fewer than three entries, the method returns the default message text of a
                // new ArgumentException.
                return new ArgumentException().Message;
            }

            string msg = string.Empty;
            KeyValuePair<string, object> keyTipoDuracion = valores.ElementAt(0);
            KeyValuePair<string, object> keyPrima = valores.ElementAt(1);
            KeyValuePair<string, object> keyTipoCobertura = valores.ElementAt(2);
            if (keyTipoDuracion.Value.ToString().ToLower() != "individual")
            {
                return string.Empty;
            }
            long mPrima = 0;
            // The default integer parse rejects decimals such as "10.5" and thousands separators,
            // leaving mPrima at 0.
            long.TryParse(keyPrima.Value.ToString(), out mPrima);
            long tipoCobertura;
            long.TryParse(keyTipoCobertura.Value.ToString(), out tipoCobertura);
            if (mPrima >= tipoCobertura)
            {
                msg += string.Format("El valor del elemento <{0}> ({1}) debe ser menor que el valor informado para <{2}> ({3}) cuando se informa <{4}> con valor <{5}>. ",
                    FormatearLabel(keyPrima.Key), keyPrima.Value, FormatearLabel(keyTipoCobertura.Key), keyTipoCobertura.Value, FormatearLabel(keyTipoDuracion.Key), keyTipoDuracion.Value);
            }
            return msg;
        }

        /// <summary>
        /// When the first value is "sucesión indivisa" in any case, the second value must be
        /// "asegurado" or "titular del bien". Other first values pass. There is no count check, so
        /// a dictionary with fewer than two entries makes ElementAt throw.
        /// </summary>
        public string ValidarTipoSujetoSeguro(Dictionary<string, object> parametros)
        {
            var tipoDuracion = parametros.ElementAt(0);
            string keyTipoDuracion = tipoDuracion.Key;
            string valTipoDuracion = parametros.ElementAt(0).Value.ToString();

            var tipoSujeto = parametros.ElementAt(1);
            string keyTipoSujeto = tipoSujeto.Key;
            string valTipoSujeto = parametros.ElementAt(1).Value.ToString();

            if (IsSucesionIndivisa(valTipoDuracion))
            {
                string[] aPermitidos = new string[] { "asegurado", "titular del bien" };
                if (!aPermitidos.Contains(valTipoSujeto.ToLower()))
                {
                    return string.Format("No se permite el valor [{0}] del elemento <{1}> cuando <{2}> posee valor [{3}].",
                        valTipoDuracion, FormatearLabel(keyTipoDuracion), FormatearLabel(keyTipoSujeto), valTipoSujeto);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Requires at least one holder of the insured asset when four things hold: the first value
        /// is "no" or "se desconoce", the Involucrados table (entry 1) has a Tomador row, and that
        /// row's Riesgo_asignado_al_cliente is "alto". A holder is any row whose Rol_en_el_contrato
        /// is "Titular del bien" or whose El_asegurado_es_titular_del_bien is "si". Each early
        /// return means the rule does not apply and yields "".
        /// </summary>
        public string ValidarTomadorTitular(Dictionary<string, object> param)
        {
            if (param.Count < 2)
            {
                return "La función de ValidarTomadorVinculados posee una cantidad de parámetros incorrecta. ";
            }

            string msg = string.Empty;
            string tipoColectivaEndoso = param.ElementAt(0).Value.ToString().ToLower();
            DataTable dtInvolucrados = param.ElementAt(1).Value as DataTable;

            string colRolEnContrato = "Rol_en_el_contrato";
            string colElAseguradoEsTitularBien = "El_asegurado_es_titular_del_bien";
            string colRiesgoAsignadoAlCliente = "Riesgo_asignado_al_cliente";

            string[] OMITIDOS = new string[] { "no", "se desconoce" };
            if (!OMITIDOS.Contains(tipoColectivaEndoso))
            {
                return string.Empty;
            }

            IList<DataRow> lTomador = getTomador(dtInvolucrados, colRolEnContrato);
            if (lTomador.Count == 0)
            {
                return string.Empty;
            }

            // Only the first Tomador row decides the risk. Demanding exactly one Tomador is left
            // to ValidarTomadorVinculados.
            DataRow drTomador = lTomador[0];
            bool esRiesgoAltoTomador = drTomador[colRiesgoAsignadoAlCliente].ToString().ToLower() == "alto";

            if (!esRiesgoAltoTomador)
            {
                return string.Empty;
            }

            // El elemento <El_asegurado_es_titular_del_bien> informado es igual a "Si".
            IEnumerable<DataRow> rowsEsTitular = getRowsByCondition(dtInvolucrados, colElAseguradoEsTitularBien, "si");

            // Existe al menos 1 persona con rol asignado [Titular del bien].
            IEnumerable<DataRow> rowsRolTitularBien = getRowsByCondition(dtInvolucrados, colRolEnContrato, "Titular del bien");

            // Example: a high-risk Tomador plus one row with El_asegurado_es_titular_del_bien =
            // "Si". rowsEsTitular then holds one row, so no message is added.
            if (rowsRolTitularBien.Count() == 0 && rowsEsTitular.Count() == 0)
            {
                msg += string.Format("Debe informarse al menos un titular. ");
            }

            return msg;
        }

        /// <summary>
        /// When entry 0 is "no", the Involucrados table (entry 1) must have at least one row whose
        /// Rol_en_el_contrato is "Asegurado". If a caución table is given as entry 2, each insured
        /// row is passed to ValidarCaucion with its El_asegurado_es_titular_del_bien value as the
        /// field. So each insured person must answer "No aplica" exactly when caución rows exist.
        /// All messages are concatenated.
        /// </summary>
        public string ValidarAsegurados(Dictionary<string, object> param)
        {
            if (param.Count < 2)
            {
                return "La función de ValidarAsegurados posee una cantidad de parámetros incorrecta.";
            }

            string msg = string.Empty;
            string tipoColectivaEndoso = param.ElementAt(0).Value.ToString().ToLower();
            DataTable dtInvolucrados = param.ElementAt(1).Value as DataTable;

            string colRolEnContrato = "Rol_en_el_contrato";
            string colRolAsegurado = "Asegurado";
            IEnumerable<DataRow> lAsegurados = getRowsByCondition(dtInvolucrados, colRolEnContrato, colRolAsegurado);

            //Se debe informar al menos 1 asegurado cuando el primer campo posee valor [no].
            if (tipoColectivaEndoso.Equals("no") && lAsegurados.Count() < 1)
            {
                msg = string.Format("Debe cargar al menos una persona en <{0}> con el campo <{1}> = [{2}]  o informar el campo <{3}> en SI. ",
                FormatearLabel(dtInvolucrados.TableName), colRolEnContrato, colRolAsegurado, FormatearLabel(param.ElementAt(0).Key));
            }

            if (param.Count > 2)
            {
                var dtCaucion = param.ElementAt(2).Value as DataTable;
                foreach (DataRow row in lAsegurados)
                {
                    // A fresh dictionary per row keeps the order ValidarCaucion reads: the field,
                    // then the caución table, then an empty table.
                    var dr = new Dictionary<string, object>();
                    dr.Add("El_asegurado_es_titular_del_bien", row["El_asegurado_es_titular_del_bien"]);
                    dr.Add(param.ElementAt(2).Key, dtCaucion);
                    // The empty-string key is a valid dictionary key and serves only as a label.
                    // The empty table has no rows, so the Titular del bien check inside
                    // ValidarCaucion cannot fire.
                    dr.Add("", new DataTable());
                    msg += ValidarCaucion(dr);
                }
            }
                
            return msg;
        }

        /// <summary>
        /// Checks that the declared number of insured people (entry 0) matches the Involucrados
        /// table (entry 2). A count of 0, or one that does not parse, is rejected unless entry 1 is
        /// "se desconoce". Otherwise the count must equal the rows whose Rol_en_el_contrato is
        /// "Asegurado", plus one when entry 1 is "si". Example: 2 Asegurado rows and entry 1 = "Si"
        /// make 3 the expected count, so a declared 2 gives the mismatch message.
        /// </summary>
        public string ValidarCantidadAsegurados(Dictionary<string, object> param)
        {
            if (param.Count < 3)
            {
                return "La función de ValidarCantidadAsegurados posee una cantidad de parámetros incorrecta. ";
            }
            string msg = string.Empty;
            var keyCampoACheckear = param.ElementAt(0);
            var keyCampoManual = param.ElementAt(1);
            string valorCampoManual = keyCampoManual.Value.ToString().ToLower();
            
            var dtInvolucrados = param.ElementAt(2).Value as DataTable;

            int valorKeyCampoACheckear = 0;
            int.TryParse(keyCampoACheckear.Value.ToString(), out valorKeyCampoACheckear);
            // With "se desconoce" and a count of 0, execution goes on, so 0 must still equal the
            // computed total. With no Asegurado rows it does, and the method passes.
            if (valorKeyCampoACheckear.Equals(0) && !IsValorDesconocido(valorCampoManual))
            {
                return string.Format("No se puede informar <{0}> con valor [{1}] cuando se informa <{2}> igual a [{3}]. ",
                    FormatearLabel(keyCampoACheckear.Key), keyCampoACheckear.Value,
                    FormatearLabel(keyCampoManual.Key), keyCampoManual.Value);
            }


            //Comparar con la cantidad de filas de la tabla de Involucrados
            string colTipoPersona = "Rol_en_el_contrato";
            string valTipoPersonaAsegurado = "Asegurado";
            IEnumerable<DataRow> rows = getRowsByCondition(dtInvolucrados, colTipoPersona, valTipoPersonaAsegurado);
            int totalAsegurados = rows.Count();
            if (valorCampoManual.Equals("si")) { totalAsegurados++; }
            if (!valorKeyCampoACheckear.Equals(totalAsegurados))
            {
                msg += string.Format("El valor informado en <{0}> ({1}) no se corresponde con la cantidad de personas informadas en <{2}> como [{3}]. ",
                    FormatearLabel(param.ElementAt(0).Key), param.ElementAt(0).Value.ToString(), FormatearLabel(dtInvolucrados.TableName), valTipoPersonaAsegurado);
            }
            return msg;
        }

        /// <summary>
        /// Compares the declared beneficiary count (entry 0) with a total of two parts. The first
        /// is every row of the Involucrados table (entry 1), whatever its role. The second is the
        /// caución rows (entry 2) whose El_sujeto_fue_designado_beneficiario_en_la_p93liza is "si".
        /// A count that does not parse becomes 0. Example: 3 Involucrados rows plus 1 designated
        /// caución row require a declared 4.
        /// </summary>
        public string ValidarCantidadBeneficiarios(Dictionary<string, object> param)
        {
            if (param.Count < 3)
            {
                return "La función de ValidarCantidadBeneficiarios posee una cantidad de parámetros incorrecta. ";
            }
            string msg = string.Empty;
            var keyCampoACheckear = param.ElementAt(0);
            string valorCampoManual = keyCampoACheckear.Value.ToString();

            var dtInvolucrados = param.ElementAt(1).Value as DataTable;
            var dtCaucion      = param.ElementAt(2).Value as DataTable;

            int valorKeyCampoACheckear = 0;
            int.TryParse(valorCampoManual, out valorKeyCampoACheckear);
            

            //Comparar con la cantidad de filas de la tabla de Involucrados
            string colTipoPersona = "El_sujeto_fue_designado_beneficiario_en_la_p93liza";
            string valTipoPersonaAsegurado = "si";
            IEnumerable<DataRow> rows = getRowsByCondition(dtCaucion, colTipoPersona, valTipoPersonaAsegurado);
            if (!valorKeyCampoACheckear.Equals(dtInvolucrados.Rows.Count + rows.Count()))
            {
                msg += string.Format("El valor informado en <{0}> ({1}) no se corresponde con la cantidad de personas informadas como beneficiarios. ",
                    FormatearLabel(param.ElementAt(0).Key), param.ElementAt(0).Value.ToString());
            }
            return msg;
        }

        /// <summary>
        /// Demands exactly one Tomador in the Involucrados table (entry 0), then checks the
        /// linked-persons table (entry 1) with two helpers. One covers human Tomadores acting on
        /// their own account. The other covers the other Tomadores: how many linked persons they
        /// have and how they are linked. The helpers test opposite outcomes of IsPersonaHumana, so
        /// at most one of them can add text for a given Tomador.
        /// </summary>
        public string ValidarTomadorVinculados(Dictionary<string, object> param)
        {
            if (param.Count < 2)
            {
                return "La función de ValidarTomadorVinculados posee una cantidad de parámetros incorrecta. ";
            }
            string msg = string.Empty;
            var dtInvolucrados = param.ElementAt(0).Value as DataTable;
            var dtPagoTerceros = param.ElementAt(1).Value as DataTable;
            var colTomador = "Rol_en_el_contrato";
            var colTipoPersona = "Tipo_de_Sujeto88TomadorTitularAsegurado";
            var colTomadorActuoPorCtaPropia = "El_Tomador_act94o_por_cuenta_propia";
            var colNaturalezaVinculado = "Naturaleza_del_v92nculo_con_el_tomador88Viculados";

            IList<DataRow> lIntervinientes = getTomador(dtInvolucrados, colTomador);

            // Zero or several Tomador rows stop here with one message and skip the linked-person
            // checks.
            if (lIntervinientes.Count != 1)
            {
                return string.Format("Debe existir una y sólo una persona con rol [Tomador] en <{0}>. ", FormatearLabel(dtInvolucrados.TableName));
            }

            DataRow row = lIntervinientes[0];

            msg += tomadorActuoPorCuentaPropia(row, dtPagoTerceros, dtInvolucrados.TableName, colTipoPersona, colTomadorActuoPorCtaPropia);

            msg += validarVinculadosTomadorPJ(row, dtPagoTerceros, dtInvolucrados.TableName, colTipoPersona, colNaturalezaVinculado);

            return msg;
        }

        /// <summary>
        /// Applies only to human Tomadores. The answer "no" requires exactly one linked person, and
        /// "si" requires none. Any other answer, including a blank one, adds nothing. The two tests
        /// look for different answers, so at most one message is produced.
        /// </summary>
        private string tomadorActuoPorCuentaPropia(DataRow tomador, DataTable dtVinculados, string tomadorTableName, string colTipoPersona, string colActuoCuentaPropia)
        {
            string msg = string.Empty;
            if (IsPersonaHumana(tomador[colTipoPersona].ToString()))
            {
                if (tomador[colActuoCuentaPropia].ToString().ToLower() == "no" && dtVinculados.Rows.Count != 1)
                {
                    // The arguments follow a different order from the placeholders in the text:
                    // {3}, the fourth argument, is the Tomador table name.
                    msg += string.Format("Se debe encontrar cargada una y solo una persona en <{0}> cuando se carga en <{3}> un Tomador con el campo <{1}> igual a [{2}]. ",
                        FormatearLabel(dtVinculados.TableName), FormatearLabel(colActuoCuentaPropia), tomador[colActuoCuentaPropia].ToString(), FormatearLabel(tomadorTableName));
                }

                //Validar si se cargaron vinculados pero el tomador actúo por cuenta propia
                if (tomador[colActuoCuentaPropia].ToString().ToLower() == "si" && dtVinculados.Rows.Count != 0)
                {
                    msg += string.Format("No se deben encontrar cargadas personas <{0}> cuando se carga un Tomador <{1}> con valor [{2}] en <{3}>. ",
                        FormatearLabel(dtVinculados.TableName), FormatearLabel(colActuoCuentaPropia), tomador[colActuoCuentaPropia].ToString(), FormatearLabel(tomadorTableName));
                }
            }

            return msg;
        }

        /// <summary>
        /// Applies to Tomadores that are neither human nor sucesión indivisa. The row count is
        /// checked first. With risk "bajo" or "pendiente de asignación", at most one linked person
        /// is allowed; with any other risk, exactly one is required. Only when the count is
        /// acceptable is the first linked row's link type checked against apoderado, representante
        /// or garante. Example: risk "Alto" with 2 linked rows gives the "una y solo una" message
        /// and skips the link check.
        /// </summary>
        private string validarVinculadosTomadorPJ(DataRow tomador, DataTable dtVinculados, string tomadorTableName, string colTipoPersona, string colNaturalezaVinculado)
        {
            string msg = string.Empty;
            if (!IsPersonaHumana(tomador[colTipoPersona].ToString()) && !IsSucesionIndivisa(tomador[colTipoPersona].ToString()))
            {
                //características del apoderado
                string[] aApoderados = { "apoderado", "representante", "garante" };

                //La E&O ALVILOR Riesgo Bajo
                string[] aValoresConMasDeUnaFila = { "bajo", "pendiente de asignación" };
                bool esValoracionBajo = aValoresConMasDeUnaFila.Contains(RiesgoTomadorSegPatrimonial(tomador).ToLower());

                if (esValoracionBajo && dtVinculados.Rows.Count > 1)
                {
                    msg += string.Format("No se debe cargar más de una persona en <{0}> cuando se carga en <{3}> un Tomador con valor [{2}] en <{1}>. ",
                        FormatearLabel(dtVinculados.TableName), FormatearLabel(colTipoPersona), tomador[colTipoPersona].ToString(), FormatearLabel(tomadorTableName));
                }
                else if (!esValoracionBajo && dtVinculados.Rows.Count != 1)
                {
                    msg += string.Format("Se debe encontrar cargada una y solo una persona en <{0}> cuando se carga en <{3}> un Tomador con valor [{2}] en <{1}>. ",
                        FormatearLabel(dtVinculados.TableName), FormatearLabel(colTipoPersona), tomador[colTipoPersona].ToString(), FormatearLabel(tomadorTableName));
                }
                else if (dtVinculados.Rows.Count > 0 && !aApoderados.Contains(dtVinculados.Rows[0][colNaturalezaVinculado].ToString().ToLower()))
                {
                    msg += string.Format("Elemento <{0}> no puede contener un campo <{1}> con valor [{2}] cuando se carga un Tomador <{3}> con valor [{4}] en <{5}>. ",
                        FormatearLabel(dtVinculados.TableName), FormatearLabel(colNaturalezaVinculado), dtVinculados.Rows[0][colNaturalezaVinculado].ToString(), FormatearLabel(colTipoPersona),
                        tomador[colTipoPersona].ToString(), FormatearLabel(tomadorTableName));
                }
            }
            return msg;
        }

        /// <summary>
        /// Reads Riesgo_asignado_al_cliente from the Tomador row. The column must exist, or the
        /// indexer throws.
        /// </summary>
        private string RiesgoTomadorSegPatrimonial(DataRow tomador)
        {
            return tomador["Riesgo_asignado_al_cliente"].ToString();
        }

        /// <summary>
        /// Returns the rows whose colName value equals "tomador" after lowercasing. There is no
        /// trimming, so " Tomador" does not count. The result is a list, so callers can read Count
        /// and index [0] directly.
        /// </summary>
        private static IList<DataRow> getTomador(DataTable dtTomador, string colName)
        {
            List<DataRow> aRows = new List<DataRow>();

            foreach (DataRow row in dtTomador.Rows)
            {
                if (row[colName].ToString().ToLower() == "tomador")
                {
                    aRows.Add(row);
                }
            }
            return aRows;
        }

        /// <summary>
        /// Compares the column with the value case-insensitively and returns the matching rows as a
        /// list. An empty table gives an empty list without touching the column. A non-empty table
        /// that lacks the column makes the indexer throw.
        /// </summary>
        private static IEnumerable<DataRow> getRowsByCondition(DataTable dt, string colNameCondition, string valueCondition)
        {
            List<DataRow> aRows = new List<DataRow>();

            foreach (DataRow row in dt.Rows)
            {
                if (row[colNameCondition].ToString().ToLower() == valueCondition.ToLower())
                {
                    aRows.Add(row);
                }
            }
            return aRows;
        }

        /// <summary>
        /// Requires the amount (entry 1) to be at least the multiplier (entry 2) times the value
        /// GestorSMVM returns for the date in entry 0. Amounts below 1 skip the check, and so do
        /// amounts that do not parse, since TryParse leaves them at 0. Example: with multiplier 35
        /// and a returned value of 1000, any amount under 35000 gets the message.
        /// </summary>
        public string ValidarSMVM(Dictionary<string, object> parametros)
        {
            var fechaSmvm = parametros.ElementAt(0);
            var valCampoValidacion = parametros.ElementAt(1);
            var multiplo = parametros.ElementAt(2);
            string valFechaSmvm = fechaSmvm.Value.ToString();
            string val = valCampoValidacion.Value.ToString();
            string multiploVal = multiplo.Value.ToString();
            long.TryParse(val, out long valor);
            // A date that does not parse leaves fechaSmvmVal at DateTime.MinValue. That value is
            // then passed to GestorSMVM and printed in the message.
            DateTime.TryParse(valFechaSmvm, out DateTime fechaSmvmVal);
            // A non-numeric multiplier becomes 0, so the product is 0 and any amount of 1 or more
            // passes.
            int.TryParse(multiploVal, out int multiploSmvm);
            if (valor < 1)
            {
                return "";
            }

            var valorSmvm = GestorSMVM.GetInstance.Get(fechaSmvmVal);
            if (valor < multiploSmvm * valorSmvm)
            {
                return string.Format("La división del valor ingresado en <{3}> ({0}) por el valor del SMVM vigente a la fecha indicada en el campo <{1}> ({2}), deberá ser igual o superior a {4}. ",
                    valor, FormatearLabel(parametros.ElementAt(0).Key), fechaSmvmVal.ToShortDateString(), FormatearLabel(parametros.ElementAt(1).Key), multiploSmvm);
            }
            return string.Empty;
        }

        /// <summary>
        /// Chooses the multiplier for the asset type and runs ValidarSMVM on the first row of
        /// dtBien. parameters[1] is "Tabla.Columna": the column part is the amount, and the table
        /// part is the default asset type. A third parameter, if present, names a column whose
        /// first-row value replaces that default. The date comes from position 0 of the dictionary
        /// in parametros[0]. An empty table yields "".
        /// </summary>
        public string ValidarValorAsegurado(DataTable dtBien, string[] parameters, object[] parametros)
        {
            if (dtBien.Rows.Count == 0)
            {
                return string.Empty;
            }

            string msg = string.Empty;
            string colCampoValidacion = parameters[1].Split('.')[1];

            // Example: parameters[1] = "Inmuebles.Valor" with no third parameter gives the type
            // "Inmuebles", which maps to a multiplier of 100.
            string tipoBien = FormatearLabel(parameters[1].Split('.')[0]);
            if (parameters.Count() > 2)
            {
                string colTipoBien = parameters[2];
                tipoBien = dtBien.Rows[0][colTipoBien].ToString();
            }
            // Asset types not listed in GetMultiploSMVMSegunBien map to 0, and ValidarSMVM then
            // lets any amount pass.
            int multiploSmvm = GetMultiploSMVMSegunBien(tipoBien);

            string valCampoValidacion = dtBien.Rows[0][colCampoValidacion].ToString();

            KeyValuePair<string, object> keyFechaSmvm = getKeyValuePair(parametros, 0);

            //validación de operación natural
            Dictionary<string, object> valores = new Dictionary<string, object>();
            valores.Add(keyFechaSmvm.Key, keyFechaSmvm.Value);
            valores.Add(colCampoValidacion, valCampoValidacion);
            // The "multiplo" entry sits third, so ValidarSMVM reads it at position 2. It turns the
            // int back into text there and parses it again.
            valores.Add("multiplo", multiploSmvm);

            msg += ValidarSMVM(valores);

            return msg;
        }

        /// <summary>
        /// Valida la obligatoriedad del tercer elemento según el tipo de bien y el valor del segundo elemento.
        /// Devuelve el mensaje de validación correspondiente.
        /// </summary>
        /// <param name="parametros">Tipo de bien, campo de condición y elemento a validar</param>
        /// <returns></returns>
        public string ValidarSumaAsegurada(Dictionary<string, object> parametros)
        {
            if (parametros.Count < 3)
            {
                return "La función de ValidarSumaAsegurada posee una cantidad de parámetros incorrecta. ";
            }
            var valor = parametros.ElementAt(0);
            var groupWatch = parametros.ElementAt(1);
            var booleanKey = parametros.ElementAt(2);

            string msg = string.Empty;
            // Cases: an asset of "joya/obra de arte", or a condition of "no", makes the third
            // value required. A condition of "si" with another asset makes it forbidden. Anything
            // else, such as a blank condition, passes. Example: asset "Inmuebles", condition "SI"
            // and third value "x" give the "no se debe completar" message.
            if (valor.Value.ToString().ToLower() == "joya/obra de arte" || groupWatch.Value.ToString().ToLower() == "no")
            {
                if (IsEmptyValue(booleanKey.Value.ToString()))
                {
                    msg = string.Format("El elemento <{0}> se debe completar", FormatearLabel(booleanKey.Key));
                }
            }
            else if (groupWatch.Value.ToString().ToLower() == "si" && !IsEmptyValue(booleanKey.Value.ToString()))
            {
                msg = string.Format("El elemento <{0}> no se debe completar cuando se selecciona <{1}>=[{2}]", FormatearLabel(booleanKey.Key), FormatearLabel(groupWatch.Key), groupWatch.Value);
            }

            return msg;
        }

        /// <summary>
        /// Requires the first value unless the person type (entry 1) is human. A third entry whose
        /// value contains "tomador" lifts that exemption for local humans and keeps it only for
        /// foreign ones. Traces: "Persona Humana" with no third entry gives "". The same type with
        /// role "Tomador" and an empty value gives the required message. "Persona Humana
        /// Extranjera" with role "Tomador" gives "". "Persona Jurídica" is always required.
        /// </summary>
        public string ValidarObligatoriedadPJ(Dictionary<string, object> param)
        {
            if (param.Count == 2 || param.Count == 3)
            {
                string value = param.ElementAt(0).Value.ToString();
                string label = param.ElementAt(0).Key;
                string tipoPersona = param.ElementAt(1).Value.ToString();
                bool validar = true;
                if (param.Count == 3) //Tomador
                {
                    string colRol = param.ElementAt(2).Value.ToString();
                    if (colRol.ToLower().Contains("tomador") && !IsPersonaHumanaExt(tipoPersona.ToLower()))
                    {
                        validar = false;
                    }
                }
                //La validación no aplica si es una persona humana
                if (validar && IsPersonaHumana(tipoPersona.ToLower()))
                {
                    return "";
                }
                // This test uses string.IsNullOrEmpty, not IsEmptyValue, so an "Elegir..."
                // placeholder counts as filled here.
                if (string.IsNullOrEmpty(value))
                {
                    return string.Format("El campo <{0}> es requerido", FormatearLabel(label));
                }
            }
            else
            {
                return "Parámetros incorrectos en la función de ValidarObligatoriedadCuitPJ.";
            }
            return "";
        }

        /// <summary>
        /// Valida que los elementos de distintas tablas y columnas no compartan el mismo valor.
        /// </summary>
        /// <param name="tables">Tablas a comparar</param>
        /// <param name="cols">Nombre de la columna a comparar de cada tabla</param>
        /// <returns></returns>
        public string ValidarDuplicados(DataTable[] tables, string[] cols)
        {
            // Compares each non-empty cell of one table's column with the columns of every later
            // table. Each pair of tables is checked once, a table is never compared with itself,
            // and duplicates within one table are not looked for. The text comparison is exact and
            // case-sensitive, and the first match returns at once. tables and cols are parallel
            // arrays: cols[i] names the column of tables[i].
            string msg = string.Empty;
            for (int tIndex = 0; tIndex < tables.Length; tIndex++)
            {
                var tCtrl = tables[tIndex];
                var colName = cols[tIndex];
                foreach (DataRow rowDt in tCtrl.Rows)
                {
                    if (!string.IsNullOrEmpty(rowDt[colName].ToString()))
                    {
                        for (int tIndexComparar = tIndex + 1; tIndexComparar < tables.Length; tIndexComparar++)
                        {
                            var compararDT = tables[tIndexComparar];
                            var colNameAComparar = cols[tIndexComparar];

                            var filterRows = from filterDt in compararDT.AsEnumerable()
                                             where filterDt[colNameAComparar].ToString() == rowDt[colName].ToString()
                                             select filterDt;

                            // Example: tables A and B compared on column CUIT, both holding "X1".
                            // The message names B's column, the value and both table names.
                            if (filterRows.Count() > 0)
                            {
                                return string.Format("No puede existir mas de un/a <{0}> con el mismo valor ({1}) informado en <{2}> y <{3}>.",
                                    FormatearLabel(colNameAComparar), rowDt[colName], FormatearLabel(tCtrl.TableName), FormatearLabel(compararDT.TableName));
                            }
                        }
                    }
                }
            }
            return msg;
        }

        /// <summary>
        /// Maps an asset type, lowercased, to the multiplier that ValidarValorAsegurado passes to
        /// ValidarSMVM. Matching is exact and accent-sensitive, so "Vehiculos terrestres" without
        /// the accent falls through to 0. "Embarcación comercial" and "Otro" share 30.
        /// </summary>
        private int GetMultiploSMVMSegunBien(string tipoBien)
        {
            int multiploSmvm = 0;
            switch (tipoBien.ToLower())
            {
                case "vehículos terrestres":
                    multiploSmvm = 35;
                    break;
                case "embarcación de placer":
                    multiploSmvm = 20;
                    break;
                case "embarcación comercial":
                case "otro":
                    multiploSmvm = 30;
                    break;
                case "inmuebles":
                    multiploSmvm = 100;
                    break;
                case "caución":
                    multiploSmvm = 3000;
                    break;
                case "joya/obra de arte":
                    multiploSmvm = 10;
                    break;
                    
            }
            return multiploSmvm;
        }

        /// <summary>
        /// Applies only when entry 2 is "tomador". A human Tomador must fill in the own-account
        /// answer (entry 0), and a non-human one may not answer "si". Example: "Persona Jurídica"
        /// with answer "Si" gives a message, while the answer "No" gives "".
        /// </summary>
        public string ValidarTomadorActuoPorPropiaCta(Dictionary<string, object> param)
        {
            if (param.Count < 3)
            {
                return "La función de ValidarTomadorVinculados posee una cantidad de parámetros incorrecta. ";
            }
            string msg = string.Empty;
            var colActuoCtaPropia = param.ElementAt(0);
            var colTipoPersona = param.ElementAt(1);
            if (param.ElementAt(2).Value.ToString().ToLower() == "tomador")
            {
                if (IsEmptyValue(colActuoCtaPropia.Value.ToString()) && IsPersonaHumana(colTipoPersona.Value.ToString()))
                {
                    msg += string.Format("Debe completar el campo <{0}>", colActuoCtaPropia.Key);
                }
                else if (colActuoCtaPropia.Value.ToString().ToLower().Equals("si")
                        && !IsPersonaHumana(colTipoPersona.Value.ToString()))
                {
                    msg += string.Format("No debe completar el campo <{0}> con valor [{1}] cuando se carga <{2}> con valor [{3}]",
                        FormatearLabel(colActuoCtaPropia.Key), colActuoCtaPropia.Value, FormatearLabel(colTipoPersona.Key), colTipoPersona.Value);
                }
            }
            return msg;
        }

        /// <summary>
        /// An exact match after lowercasing, with no trimming; used by ValidarRiesgoCliente.
        /// </summary>
        private bool IsRiesgoPendiente(string value)
        {
            var valorPendiente = "pendiente de asignación";
            return value.ToLower() == valorPendiente;
        }

        /// <summary>
        /// For clients other than "nueva" (entry 0), no row of the table in entry 1 may hold
        /// "pendiente de asignación". The column checked is named by entry 1's key, which therefore
        /// serves as both column name and label. The first offending row returns its message, and
        /// later rows are not examined.
        /// </summary>
        public string ValidarRiesgoCliente(Dictionary<string, object> param)
        {
            if (param.Count < 2)
            {
                return "La función de ValidarRiesgoCliente posee una cantidad de parámetros incorrecta. ";
            }
            string msg = string.Empty;
            var tipoCliente = param.ElementAt(0);
            var colRiesgo = param.ElementAt(1);
            var colRiesgoName = colRiesgo.Key;
            // This is a direct cast, so a value that is not a DataTable throws
            // InvalidCastException instead of yielding null.
            var tabla = (DataTable)colRiesgo.Value;

            bool esClienteNuevo = tipoCliente.Value.ToString().ToLower() == "nueva";
            if (esClienteNuevo)
            {
                return msg;
            }
            foreach (DataRow row in tabla.Rows)
            {
                if (IsRiesgoPendiente(row[colRiesgoName].ToString()))
                {
                    return msg += string.Format("En <{4}> el valor [{0}] para el campo <{1}> no es válido cuando se informa <{2}> con valor [{3}].",
                        row[colRiesgoName], FormatearLabel(colRiesgoName), FormatearLabel(tipoCliente.Key), tipoCliente.Value, FormatearLabel(tabla.TableName));
                }
            }
            return msg;
        }

        /// <summary>
        /// An exact match after lowercasing; used by ValidarCantidadAsegurados and
        /// ValidarTomadorEsAsegurado.
        /// </summary>
        private bool IsValorDesconocido(string value)
        {
            var valorDesconocido = "se desconoce";
            return value.ToLower() == valorDesconocido;
        }

        /// <summary>
        /// The answer "se desconoce" in entry 0 is allowed only when entry 1 is "colectiva"; any
        /// other answer passes. Example: "Se desconoce" with "Individual" gives the message.
        /// </summary>
        public string ValidarTomadorEsAsegurado(Dictionary<string, object> param)
        {
            if (param.Count < 2)
            {
                return "La función de ValidarTomadorEsAsegurado posee una cantidad de parámetros incorrecta. ";
            }
            var tomadorEsAsegurado = param.ElementAt(0);
            var tipoColectiva = param.ElementAt(1);
            if (!IsValorDesconocido(tomadorEsAsegurado.Value.ToString()))
            {
                return string.Empty;
            }

            string msg = string.Empty;
            if (tipoColectiva.Value.ToString().ToLower() != "colectiva")
            {
                msg += string.Format("No se permite cargar el campo <{0}> con valor [{1}] cuando se carga <{2}> con valor [{3}].",
                    FormatearLabel(tomadorEsAsegurado.Key), tomadorEsAsegurado.Value, FormatearLabel(tipoColectiva.Key), tipoColectiva.Value);
            }
            return msg;
        }

        /// <summary>
        /// Requires the field (entry 0) for the vehicle types automotor, pick up/utilitario and
        /// camión. A value of only spaces counts as empty because of Trim, while an "Elegir..."
        /// placeholder counts as filled.
        /// </summary>
        public string ValidarObligatoriedadSegunVehiculo(Dictionary<string, object> param)
        {
            if (param.Count < 2)
            {
                return "La función de ValidarObligatoriedadSegunVehiculo posee una cantidad de parámetros incorrecta. ";
            }

            var campoAValidar = param.ElementAt(0);
            var campoTipoVehiculo = param.ElementAt(1);
            if (!string.IsNullOrEmpty(campoAValidar.Value.ToString().Trim()))
            {
                return string.Empty;
            }
            string msg = string.Empty;
            string[] aVehiculos = { "automotor", "pick up/utilitario", "camión" };
            string dato = campoTipoVehiculo.Value.ToString().ToLower();
            if (aVehiculos.Contains(dato))
            {
                msg += string.Format("El campo <{0}> es requerido cuando informa <{1}> con valor [{2}]",
                    FormatearLabel(campoAValidar.Key), FormatearLabel(campoTipoVehiculo.Key), campoTipoVehiculo.Value);
            }

            return msg;
        }

        /// <summary>
        /// For "peso argentino", the original-currency amount (entry 1) and the user amount (entry
        /// 2) must be the same text. The comparison is on strings, so "100" and "100.00" differ.
        /// The message names entry 2 before entry 1.
        /// </summary>
        public string ValidarMontosSegunTipoMoneda(Dictionary<string, object> param)
        {
            if (param.Count < 3)
            {
                return "La función de ValidarMontosSegunTipoMoneda posee una cantidad de parámetros incorrecta. ";
            }
            string msg = string.Empty;
            string tipoMoneda = param.ElementAt(0).Value.ToString();
            string valorMonedaOriginal = param.ElementAt(1).Value.ToString();
            string valorMonedaUsuario = param.ElementAt(2).Value.ToString();
            if (tipoMoneda.ToLower().Equals("peso argentino") && (valorMonedaOriginal != valorMonedaUsuario))
            {
                msg = string.Format("Los valores de los campos <{0}> y <{1}> no pueden ser diferentes cuando selecciona [{2}] en <{3}>",
                    FormatearLabel(param.ElementAt(2).Key), FormatearLabel(param.ElementAt(1).Key), param.ElementAt(0).Value, FormatearLabel(param.ElementAt(0).Key));
            }

            return msg;
        }

        /// <summary>
        /// Packs the rule parameters into the dictionary the other overload reads by position. The
        /// entries are the table, the column taken from "Tabla.Columna" in parameters[0], the
        /// allowed values with ";" changed to ",", and the maximum. The table is keyed by its own
        /// name, so a table named "columna", "valores" or "maximo" makes Add throw.
        /// </summary>
        public string ValidarMaxOcurrs(DataTable dt, string[] parameters)
        {
            Dictionary<string, object> p = new Dictionary<string, object>();
            p.Add(dt.TableName, dt);
                p.Add("columna", parameters[0].Split('.')[1]);
                p.Add("valores", parameters[1].Replace(";", ","));
                p.Add("maximo", parameters[2]);

            return ValidarMaxOcurrs(p);
        }

        /// <summary>
        /// Counts rows whose column value exactly equals one of the listed values (case-sensitive,
        /// untrimmed, split on ",") and fails as soon as the count exceeds the maximum. Example:
        /// values "A,B", maximum "1" and rows A, C, B: the count reaches 2 at the third row, which
        /// gives the message. A non-integer maximum returns its own message before any row is read.
        /// </summary>
        public string ValidarMaxOcurrs(Dictionary<string, object> param)
        {
            if (param.Count < 4)
            {
                return "La función de ValidarMaxOcurrs posee una cantidad de parámetros incorrecta. ";
            }
            string msg = string.Empty;
            DataTable dt = param.ElementAt(0).Value as DataTable;
            string columna = param.ElementAt(1).Value.ToString();
            // A listed value that itself contains a comma cannot match, because this split cuts it
            // apart.
            string[] aValores = param.ElementAt(2).Value.ToString().Split(',');
            string maximo = param.ElementAt(3).Value.ToString();

            int maxOcurr = 0;

            if (!int.TryParse(maximo, out maxOcurr))
            {
                return "La función de ValidarMaxOcurrs posee el parámetro MaximoOcurrencia incorrecto. ";
            }

            int cont = 0;
            foreach (DataRow row in dt.Rows)
            {
                if (aValores.Contains(row[columna].ToString()))
                {
                    cont++;
                    if (cont > maxOcurr)
                    {
                        return string.Format("En <{0}> se debe informar como máximo {1} registro/s con los valores [{2}] en <{3}>",
                            FormatearLabel(dt.TableName), maxOcurr, param.ElementAt(2).Value, FormatearLabel(columna));
                    }
                }
            }

            return msg;
        }

        /// <summary>
        /// Same packing as the ValidarMaxOcurrs overload, plus a leading pair: the country entry at
        /// position 0 of parametros[0], and the literal value in parameters[1] that switches the
        /// limit on. parameters[2] is "Tabla.Columna", parameters[3] holds the ";"-separated
        /// values, and parameters[4] is the maximum.
        /// </summary>
        public string ValidarMaxOcurrsByCondicionExt(DataTable dt, string[] parameters, object[] parametros)
        {
            Dictionary<string, object> p = new Dictionary<string, object>();
            KeyValuePair<string, object> keyPais = getKeyValuePair(parametros, 0);
            p.Add(keyPais.Key, keyPais.Value);
            p.Add("valorCampo", parameters[1]);
            p.Add(dt.TableName, dt);
            p.Add("columna", parameters[2].Split('.')[1]);
            p.Add("valores", parameters[3].Replace(";", ","));
            p.Add("maximo", parameters[4]);
            return ValidarMaxOcurrsByCondicionExt(p);
        }

        /// <summary>
        /// The maximum applies only when the country value (entry 0) equals the trigger text (entry
        /// 1) exactly, including case. Otherwise the method returns "" before even checking the
        /// maximum. The message presents the listed values as not allowed for that country.
        /// </summary>
        public string ValidarMaxOcurrsByCondicionExt(Dictionary<string, object> param)
        {
            if (param.Count < 6)
            {
                return "La función de ValidarMaxOcurrs posee una cantidad de parámetros incorrecta. ";
            }
            string msg = string.Empty;
            var pais = param.ElementAt(0).Value.ToString();
            var campoPais = param.ElementAt(1).Value.ToString();
            DataTable dt = param.ElementAt(2).Value as DataTable;
            string columna = param.ElementAt(3).Value.ToString();
            string[] aValores = param.ElementAt(4).Value.ToString().Split(',');
            string maximo = param.ElementAt(5).Value.ToString();

            int maxOcurr = 0;

            if (!campoPais.Equals(pais))
            {
                return string.Empty;
            }

            if (!int.TryParse(maximo, out maxOcurr))
            {
                return "La función de ValidarMaxOcurrs posee el parámetro MaximoOcurrencia incorrecto. ";
            }

            int cont = 0;
            foreach (DataRow row in dt.Rows)
            {
                if (aValores.Contains(row[columna].ToString()))
                {
                    cont++;
                    if (cont > maxOcurr)
                    {
                        return string.Format("No se permiten los valores [{0}] en <{1}> de la sección <{2}> cuando se informa <{3}> con valor [{4}]", param.ElementAt(4).Value, FormatearLabel(columna), FormatearLabel(dt.TableName), FormatearLabel(param.ElementAt(0).Key), campoPais);
                    }
                }
            }
            return msg;
        }

        /// <summary>
        /// Requires the informed total (entry 0) to equal the sum, over the rows of the table in
        /// entry 1, of the column named by entry 2's value. Parsing uses the current culture, and a
        /// total that does not parse counts as 0, so an empty total matches an empty table.
        /// Example: total "100" with rows 60 and 40 gives ""; with rows 60 and 30 it gives the
        /// message.
        /// </summary>
        public string ValidarTotalPorSumatoria(Dictionary<string, object> param)
        {
            if (param.Count < 3)
            {
                return "La función de ValidarMaxOcurrs posee una cantidad de parámetros incorrecta. ";
            }
            string msg = string.Empty;
            var valor = param.ElementAt(0).Value.ToString();
            DataTable dt = param.ElementAt(1).Value as DataTable;
            string columna = param.ElementAt(2).Value.ToString();

            decimal valorDecimal = new decimal(0);
            decimal.TryParse(valor, out valorDecimal);
            decimal subTotal = new decimal(0);

            foreach (DataRow row in dt.Rows)
            {
                // An empty or non-numeric cell counts as 0, as the informed value does.
                decimal monto;
                decimal.TryParse(row[columna].ToString(), out monto);
                subTotal += monto;
            }

            if (valorDecimal != subTotal)
            {
                msg = string.Format("El valor informado en <{0}>({1}) difiere de la sumatoria de <{2}> en <{3}>",
                    FormatearLabel(param.ElementAt(0).Key), param.ElementAt(0).Value, FormatearLabel(columna), FormatearLabel(dt.TableName));
            }

            return msg;
        }

        /// <summary>
        /// parameters[2] is used whole as the column name, whereas the ValidarMaxOcurrs adapter
        /// splits "Tabla.Columna".
        /// </summary>
        public string ValidarTotalPorSumatoria(DataTable dt, string[] parameters, object[] parametros)
        {
            Dictionary<string, object> p = new Dictionary<string, object>();
            KeyValuePair<string, object> keyCampoControl = getKeyValuePair(parametros, 0);
            p.Add(keyCampoControl.Key, keyCampoControl.Value);
            p.Add(dt.TableName, dt);
            p.Add("columna", parameters[2]);

            return ValidarTotalPorSumatoria(p);
        }

        /// <summary>
        /// Passes three values to ValidarSMVM, which reads them by position and parses the
        /// multiplier: the date and amount entries at positions 0 and 1 of parametros[0], and the
        /// multiplier text parameters[2].
        /// </summary>
        public string ValidarMinSmvm(string[] parameters, object[] parametros)
        {
            KeyValuePair<string, object> KeyFechaSmvm = getKeyValuePair(parametros, 0);
            KeyValuePair<string, object> kVPCampoAValidar = getKeyValuePair(parametros, 1);
            string multiplo = parameters[2];
            Dictionary<string, object> valores = new Dictionary<string, object>();
            valores.Add(KeyFechaSmvm.Key, KeyFechaSmvm.Value);
            valores.Add(kVPCampoAValidar.Key, kVPCampoAValidar.Value);
            valores.Add("multiplo", multiplo);

            return ValidarSMVM(valores);
        }

        /// <summary>
        /// When entry 0 is "otra" in any case, entry 1 must be filled. For every other choice,
        /// including a blank one, entry 1 must be empty. Blank means empty after Trim. The keys go
        /// into the messages as they are.
        /// </summary>
        public string ValidarTransferenciaTipoOtra(Dictionary<string, object> param)
        {
            if (param.Count < 2)
            {
                return "La función de ValidarTransferenciaTipoOtra posee una cantidad de parámetros incorrecta. ";
            }

            string msg = string.Empty;
            var firstParam = param.ElementAt(0);
            var secondParam = param.ElementAt(1);
            string aIngresar = "otra";
            if (firstParam.Value.ToString().ToLower().Equals(aIngresar))
            {
                if (string.IsNullOrEmpty(secondParam.Value.ToString().Trim()))
                {
                    msg = string.Format("El campo <{0}> es requerido cuando se selecciona <{1}>=[{2}]",
                        secondParam.Key, firstParam.Key, firstParam.Value);
                }
            }
            else if (!string.IsNullOrEmpty(secondParam.Value.ToString().Trim()))
            {
                msg = string.Format("No se debe completar <{0}> cuando se selecciona <{1}>=[{2}]",
                    secondParam.Key, firstParam.Key, firstParam.Value);
            }
            return msg;
        }

        /// <summary>
        /// Builds the four-entry dictionary the other overload reads. It holds the table and the
        /// manual answer from positions 0 and 1 of parametros[0], then the role column
        /// parameters[2] and the link column parameters[3].
        /// </summary>
        public string ValidarVinculoConAsegurado(string[] parameters, object[] parametros)
        {
            Dictionary<string, object> p = new Dictionary<string, object>();
            KeyValuePair<string, object> kVPDtControl = getKeyValuePair(parametros, 0);
            KeyValuePair<string, object> kVPCampoManual = getKeyValuePair(parametros, 1);
            p.Add(kVPDtControl.Key, kVPDtControl.Value);
            p.Add(kVPCampoManual.Key, kVPCampoManual.Value);
            p.Add("columnaRol", parameters[2]);
            p.Add("columnavinculo", parameters[3]);

            return ValidarVinculoConAsegurado(p);
        }

        /// <summary>
        /// Every row whose role is "rescatante", or "tomador" when the manual answer is "si", must
        /// have a link of apoderado, tutor, curador or representante. The first row that breaks
        /// this returns its message. When no row does, the method returns the empty msgAComparar.
        /// </summary>
        public string ValidarVinculoConAsegurado(Dictionary<string, object> parametros)
        {
            if (parametros.Count < 4)
            {
                return "La función de ValidarVinculoConAsegurado posee una cantidad de parámetros incorrecta. ";
            }
            string msg = string.Empty;
            var dt = parametros.ElementAt(0).Value as DataTable;
            var campoManual = parametros.ElementAt(1);
            string colRol = parametros.ElementAt(2).Value.ToString();
            string colVinculo = parametros.ElementAt(3).Value.ToString();

            string msgAComparar = string.Empty;
            string tipoRol1 = "rescatante";
            string tipoRol2 = "tomador";
            string[] vinculosPermitidos = { "apoderado", "tutor", "curador", "representante" };

            foreach (DataRow row in dt.Rows)
            {
                string valorRol = row[colRol].ToString().ToLower();
                string naturalezaVinculo = row[colVinculo].ToString().ToLower();
                // && binds tighter than ||, so this reads as rescatante OR (tomador AND answer
                // "si"). A rescatante is therefore checked whatever the answer. Example: role
                // "Tomador", answer "No", link "Padre" passes; role "Rescatante", link "Padre"
                // gives the message.
                if ((valorRol.Equals(tipoRol1) || valorRol.Equals(tipoRol2) && campoManual.Value.ToString().ToLower().Equals("si")) && !vinculosPermitidos.Contains(naturalezaVinculo))
                {
                    return msg += string.Format("En <{6}> NO se puede informar <{0}> con valor [{1}] cuando carga <{2}>=[{3}] y <{4}>=[{5}]",
                        FormatearLabel(colVinculo), row[colVinculo].ToString(), FormatearLabel(colRol), row[colRol].ToString(),
                        FormatearLabel(campoManual.Key), campoManual.Value, FormatearLabel(dt.TableName));
                }
            }

            return msgAComparar;
        }

        /// <summary>
        /// Verifica que el valor informado sea válido según la combinación de tomador (si, no) + tomador es rescatante (si, no).
        /// Si la combinación no es válida, devuelve un mensaje de error.
        /// </summary>
        /// <param name="parametros"></param>
        /// <returns></returns>
        public string TomadorEsRescatante(Dictionary<string, object> parametros)
        {
            if (parametros.Count < 3)
            {
                return "La función de TomadorEsRescatante posee una cantidad de parámetros incorrecta. ";
            }
            string tipoSeguro = parametros.ElementAt(0).Value.ToString().ToLower();
            string tomadorRescatante = parametros.ElementAt(1).Value.ToString().ToLower();
            string tomador = parametros.ElementAt(2).Value.ToString().ToLower();

            // Invalid combinations: tomador "si" with rescatante "no", or tomador "no" with
            // rescatante "si", unless the first value is "no". Both "si" is invalid unless the
            // first value is "si". Both "no", or values other than si/no, always pass. A blank
            // first value triggers whichever case applies. Example: tomador "Si", rescatante "Si"
            // and first value "No" give the message.
            bool bBaseCondition1 = tomador.Equals("si") && tomadorRescatante.Equals("no") && !tipoSeguro.Equals("no");
            bool bBaseCondition2 = tomador.Equals("no") && tomadorRescatante.Equals("si") && !tipoSeguro.Equals("no");
            bool bBaseCondition3 = tomador.Equals("si") && tomadorRescatante.Equals("si") && !tipoSeguro.Equals("si");
            if (bBaseCondition1 || bBaseCondition2 || bBaseCondition3)
            {
                return string.Format("El valor informado en <{0}> ({1}) no es válido para los valores informados en <{2}> ({3}) y <{4}> ({5}). ",
                    FormatearLabel(parametros.ElementAt(0).Key), parametros.ElementAt(0).Value, FormatearLabel(parametros.ElementAt(1).Key), parametros.ElementAt(1).Value,
                    FormatearLabel(parametros.ElementAt(2).Key), parametros.ElementAt(2).Value);
            }

            return string.Empty;
        }

        /// <summary>
        /// Runs the dictionary overload once per row of the table at position 3 of parametros[0]
        /// and concatenates the messages. The role column parameters[4] is added first, with a
        /// placeholder, so it sits at position 0, which the overload reads as that row's role. The
        /// three answers from positions 0 to 2 of parametros[0] then land at positions 1 to 3.
        /// </summary>
        public string ValidarRolRescateAnticipado(string[] parameters, object[] parametros)
        {
            string msg = string.Empty;
            Dictionary<string, object> values = new Dictionary<string, object>();
            string colRol = parameters[4];
            values.Add(colRol, "");

            for (int i = 0; i < 3; i++)
            {
                // Add throws if one of these keys equals the role column name inserted above.
                values.Add(getKeyValuePair(parametros, i).Key, getKeyValuePair(parametros, i).Value);
            }
            DataTable table = getKeyValuePair(parametros, 3).Value as DataTable;
            foreach (DataRow row in table.Rows)
            {
                // Assigning through an existing key updates the value in place, so the role entry
                // keeps its first position for every row.
                values[colRol] = row[colRol].ToString();
                msg += ValidarRolRescateAnticipado(values);
            }

            return msg;
        }

        /// <summary>
        /// Verifica que los valores informados cumplan la siguiente combinatoria: operación, poliza tomador (si, no) + tomador es rescatante (si, no) + tipo de rol
        /// </summary>
        /// <param name="parametros"></param>
        /// <returns></returns>
        public string ValidarRolRescateAnticipado(Dictionary<string, object> parametros)
        {
            // Entry 0 is one person's role, entry 1 the tomador answer, entry 2 the rescatante
            // answer and entry 3 the tipoRol answer. A role of "beneficiario" always passes.
            // Otherwise: both answers "no" with tipoRol "si" allow only "tomador"; tomador "no"
            // with rescatante "si" allows only "tomador"; tomador "si" with rescatante "no" allows
            // only "rescatante"; both "si" allow no other role. Example: tomador "Si", rescatante
            // "No" and role "Tomador" give the message.
            if (parametros.Count < 4)
            {
                return "La función de TomadorEsRescatante posee una cantidad de parámetros incorrecta. ";
            }

            var colCondicion = parametros.ElementAt(0);
            var tomador = parametros.ElementAt(1);
            var rescatante = parametros.ElementAt(2);
            var tipoRol = parametros.ElementAt(3);
            string condicion = colCondicion.Value.ToString().ToLower();
            string colTipoRol = tipoRol.Value.ToString().ToLower();
            string colRescatante = rescatante.Value.ToString().ToLower();
            string colTomador = tomador.Value.ToString().ToLower();

            bool bTomador = condicion.Equals("tomador");
            bool bBeneficiario = condicion.Equals("beneficiario");
            bool bRescatante = condicion.Equals("rescatante");

            bool bBaseCondition1 = colTomador.Equals("no") && colRescatante.Equals("no") && colTipoRol.Equals("si") && !bTomador && !bBeneficiario;
            bool bBaseCondition2 = colTomador.Equals("no") && colRescatante.Equals("si") && !bTomador && !bBeneficiario;
            bool bBaseCondition3 = colTomador.Equals("si") && colRescatante.Equals("no") && !bRescatante && !bBeneficiario;
            bool bBaseCondition4 = colTomador.Equals("si") && colRescatante.Equals("si") && !bBeneficiario;

            if (bBaseCondition1 || bBaseCondition2 || bBaseCondition3 || bBaseCondition4)
            {
                return string.Format("El valor informado en <{0}> ({1}) no es válido según los campos informados: <{2}> ({3}), <{4}> ({5}) y <{6}> ({7}). ",
                    FormatearLabel(colCondicion.Key), colCondicion.Value, FormatearLabel(tipoRol.Key), tipoRol.Value, FormatearLabel(rescatante.Key), rescatante.Value, FormatearLabel(tomador.Key), tomador.Value);
            }

            return string.Empty;
        }

        /// <summary>
        /// In the table at position 0 of parametros[0], each row whose parameters[2] column is
        /// "rescatante", or "tomador" when the answer at position 1 is "si", must have a human
        /// person type in its parameters[3] column. The first row that is not human returns a
        /// message. Both column names are lowercased first and rely on DataTable's name lookup
        /// tolerating a difference in letter case.
        /// </summary>
        public string ValidarTipoPersonaSegunRol(string[] parameters, object[] parametros)
        {
            if (((Dictionary<string, object>)parametros[0]).Count < 2 || parameters.Count() < 4)
            {
                return "La función de ValidarTipoPersonaSegunRol posee una cantidad de parámetros incorrecta. ";
            }
            var dt = (DataTable)getKeyValuePair(parametros, 0).Value;
            var campoManual = getKeyValuePair(parametros, 1);
            string colRol = parameters[2].ToLower();
            string colTipoSujetoAPersona = parameters[3].ToLower();

            string tipoRol1 = "rescatante";
            string tipoRol2 = "tomador";

            foreach (DataRow row in dt.Rows)
            {
                string tipoPersonaValor = row[colRol].ToString();
                string rol = row[colTipoSujetoAPersona].ToString().ToLower();
                // The grouping is the same as in ValidarVinculoConAsegurado, so rescatante rows
                // are checked whatever the answer.
                if (tipoPersonaValor.ToLower().Equals(tipoRol1) || tipoPersonaValor.ToLower().Equals(tipoRol2) && campoManual.Value.ToString().ToLower().Equals("si"))
                {
                    //si no es persona humana
                    if (!IsPersonaHumana(rol))
                    {
                        return string.Format("En <{6}> NO se puede informar <{0}> con valor [{1}] cuando carga <{2}>=[{3}] y <{4}>=[{5}]. ",
                            FormatearLabel(colTipoSujetoAPersona), row[colTipoSujetoAPersona].ToString(), FormatearLabel(colRol), row[colRol].ToString(),
                            FormatearLabel(campoManual.Key), campoManual.Value, FormatearLabel(dt.TableName));
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Compares the declared beneficiary count (entry 0) with two counts from the same table
        /// (entry 1). One is the rows whose Rol_en_el_contratoX85Xrescate is "Beneficiario". The
        /// other is the rows whose El_sujeto_fue_designado_como_beneficiario_en_la_p93liza is "si".
        /// A row matching both counts twice. Example: 2 Beneficiario rows, one of them also
        /// designated, require a declared 3.
        /// </summary>
        public string ValidarCantBeneficiariosRescate(Dictionary<string, object> param)
        {
            if (param.Count < 2)
            {
                return "La función de ValidarTomadorVinculados posee una cantidad de parámetros incorrecta. ";
            }
            string msg = string.Empty;
            var keyCampoACheckear = param.ElementAt(0);
            string valorCampoManual = keyCampoACheckear.Value.ToString();

            var dtInvolucrados = param.ElementAt(1).Value as DataTable;


            int valorKeyCampoACheckear = 0;
            int.TryParse(valorCampoManual, out valorKeyCampoACheckear);


            //Comparar con la cantidad de filas de la tabla de Involucrados
            string colTipoPersonaInvol = "Rol_en_el_contratoX85Xrescate";
            string valTipoPersonaInvolucradoAsegurado = "Beneficiario";
            int countBeneficiariosInvolucrados = getRowsByCondition(dtInvolucrados, colTipoPersonaInvol, valTipoPersonaInvolucradoAsegurado).Count();

            //Sumar los sujetos designados como beneficiarios en la póliza
            string colTipoPersonaCaucion = "El_sujeto_fue_designado_como_beneficiario_en_la_p93liza";
            string valTipoPersonaCaucionAsegurado = "si";

            int countBeneficiariosCaucion = getRowsByCondition(dtInvolucrados, colTipoPersonaCaucion, valTipoPersonaCaucionAsegurado).Count();

            if (!valorKeyCampoACheckear.Equals(countBeneficiariosInvolucrados + countBeneficiariosCaucion))
            {
                msg += string.Format("El valor informado en <{0}> ({1}) no se corresponde con la cantidad de personas informadas como beneficiarios. ",
                    FormatearLabel(param.ElementAt(0).Key), param.ElementAt(0).Value.ToString());
            }
            return msg;
        }

        /// <summary>
        /// Works out how many Tomador and Rescatante rows the table (entry 3) must hold from three
        /// answers: titular (entry 0), rescatante (entry 1) and tomador (entry 2). Any answer other
        /// than "si" counts as no. All no requires 1 Tomador and 1 Rescatante. Tomador no, with
        /// titular or rescatante si, requires 1 and 0. Tomador si with rescatante no requires 0 and
        /// 1. Both si require 0 and 0. Each count that differs adds its own message.
        /// </summary>
        public string ValidarRolesRescateAnticipado(Dictionary<string, object> parametros)
        {
            if (parametros.Count < 4)
            {
                return "La función de ValidarRolesRescateAnticipado posee una cantidad de parámetros incorrecta. ";
            }
            bool tomador, rescatante, titular;
            tomador = parametros.ElementAt(2).Value.ToString().ToLower().Equals("si");
            rescatante = parametros.ElementAt(1).Value.ToString().ToLower().Equals("si");
            titular = parametros.ElementAt(0).Value.ToString().ToLower().Equals("si");

            var dt = parametros.ElementAt(3).Value as DataTable;

            string colRol = "Rol_en_el_contratoX85Xrescate";

            string msg = string.Empty;

            int cantTomador = -1, cantRescatante = -1;

            if(!tomador && !titular && !rescatante)
            {
                cantTomador = 1;
                cantRescatante = 1;
            }
            else if(!tomador && !rescatante && titular || !tomador && rescatante)
            {
                // The condition above groups as (!tomador && !rescatante && titular) || (!tomador
                // && rescatante). So rescatante "si" without tomador lands here whatever titular
                // says.
                cantTomador = 1;
                cantRescatante = 0;
            }
            else if(tomador && !rescatante)
            {
                cantTomador = 0;
                cantRescatante = 1;
            }
            else if(tomador)
            {
                if (rescatante)
                {
                    cantTomador = 0;
                    cantRescatante = 0;
                }
            }

            if(cantTomador < 0)
            {
                return string.Empty;
            }

            // Both counts ignore case on the role column; getTomador simply has the value
            // "tomador" fixed.
            int countTomadores = getTomador(dt, colRol).Count;
            int countRescatantes = getRowsByCondition(dt, colRol, "Rescatante").Count();

            if (countTomadores != cantTomador)
            {
                msg += string.Format("Se debe informar {0} personas en <{1}> con <{2}> = [{3}] cuando se informa: <{4}> = [{5}], <{6}> = [{7}] y <{8}> = [{9}]. ",
                    cantTomador, FormatearLabel(dt.TableName), FormatearLabel(colRol), "Tomador", FormatearLabel(parametros.ElementAt(0).Key), parametros.ElementAt(0).Value,
                    FormatearLabel(parametros.ElementAt(1).Key), parametros.ElementAt(1).Value, FormatearLabel(parametros.ElementAt(2).Key), parametros.ElementAt(2).Value);
            }

            if(countRescatantes != cantRescatante)
            {
                msg += string.Format("Se debe informar {0} personas en <{1}> con <{2}> = [{3}] cuando se informa: <{4}> = [{5}], <{6}> = [{7}] y <{8}> = [{9}]. ",
                    cantRescatante, FormatearLabel(dt.TableName), FormatearLabel(colRol), "Rescatante", FormatearLabel(parametros.ElementAt(0).Key), parametros.ElementAt(0).Value,
                    FormatearLabel(parametros.ElementAt(1).Key), parametros.ElementAt(1).Value, FormatearLabel(parametros.ElementAt(2).Key), parametros.ElementAt(2).Value);
            }

            return msg;
        }

        /// <summary>
        /// An exact match after lowercasing, so the accent in "sucesión" must be present.
        /// </summary>
        private bool IsSucesionIndivisa(string tipoPersonaValor)
        {
            return tipoPersonaValor.ToLower() == "sucesión indivisa";
        }

        /// <summary>
        /// The adapter overloads receive their values as parametros[0], a Dictionary&lt;string,
        /// object&gt;. Only that first array element is used, and pos indexes its entries in
        /// enumeration order. A first element of any other type makes the cast throw.
        /// </summary>
        private KeyValuePair<string, object> getKeyValuePair(object[] parametros, int pos)
        {
            return ((Dictionary<string, object>)parametros[0]).ElementAt(pos);
        }

        /// <summary>
        /// Counts, over every row and every listed column, the cells whose trimmed text equals one
        /// of the values, ignoring case. The total must be exactly one. Example: one row holding
        /// "Tomador" in two listed columns counts 2 and fails, just as zero matches would.
        /// </summary>
        private string ValidarUnicoValor(DataTable dt, IList<string> columnas, IList<string> valores)
        {
            var Retorno = "";
            var cantidad = 0;
            foreach (DataRow fila in dt.Rows)
            {
                foreach (string colName in columnas)
                {
                    cantidad += valores.Where(v => v.ToLower() == fila[colName].ToString().ToLower().Trim()).Count();
                }
            }

            if (cantidad != 1)
            {
                Retorno += string.Format("Debe Existir cargada en <{0}> una y sola una persona [{1}]. ", FormatearLabel(dt.TableName), String.Join(",", valores.ToArray()));
            }
            return Retorno;
        }

        /// <summary>
        /// Counts the same way as ValidarUnicoValor, but fails only when the total exceeds
        /// maxValue, so zero matches pass.
        /// </summary>
        private string ValidarMaxOcurrenciaValor(DataTable dt, IList<string> columnas, IList<string> valores, int maxValue)
        {
            var retorno = "";
            var cantidad = 0;
            foreach (DataRow fila in dt.Rows)
            {
                foreach (string colName in columnas)
                {
                    cantidad += valores.Where(v => v.ToLower() == fila[colName].ToString().ToLower().Trim()).Count();
                }
            }

            if (cantidad > maxValue)
            {
                retorno += string.Format(" Debe existir como máximo {0} un elemento cargado en <{1}> con valor [{2}]. ", maxValue, FormatearLabel(dt.TableName), string.Join(",", valores.ToArray()));
            }
            return retorno;
        }

        /// <summary>
        /// Counts non-empty cells in any listed column whose text is not in valores. Unlike the two
        /// helpers above, this match is exact and case-sensitive. Any such cell produces a single
        /// message that lists the columns (without repeats) and the allowed values in quotes.
        /// </summary>
        private string ValidarValoresPermitidos(DataTable dt, IList<string> columnas, IList<string> valores)
        {
            var Retorno = "";
            var cantidad = 0;
            foreach (DataRow fila in dt.Rows)
            {
                foreach (string colName in columnas)
                {
                    if (!string.IsNullOrEmpty(fila[colName].ToString()))
                    {
                        if (!valores.Contains(fila[colName].ToString()))
                        {
                            cantidad += 1;
                        }
                    }
                }
            }

            if (cantidad > 0)
            {
                string mensaje = String.Join(",", valores.Select(v => string.Format("\"{0}\"", v)).ToArray());
                string nombreColumnas = String.Join(",", columnas.Select(c => string.Format("\"{0}\"", FormatearLabel(c))).Distinct().ToArray());
                Retorno += string.Format("En <{0}> para el/los elemento/s {1}, sólo están permitidos los valores: {2} .", FormatearLabel(dt.TableName), nombreColumnas, mensaje);
            }
            return Retorno;
        }

        /// <summary>
        /// Obtiene un array con los nombres de columnas recibidos como parámetro
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string[] ParseColumns(string[] parameters)
        {
            // Keeps only entries that contain a dot and takes the text between the first and
            // second dot. "Tabla.Col" gives "Col", a bare "Col" is dropped, and "A.B.C" gives "B".
            List<string> res = new List<string>();
            foreach (string parameter in parameters)
            {
                if (parameter.Split('.').Count() > 1)
                {
                    string colName = parameter.Split('.')[1];

                    res.Add(colName);
                }
            }
            return res.ToArray();
        }

        /// <summary>
        /// Valida que los valores cargados manualmente no se repitan
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="parametros"></param>
        /// <returns></returns>
        public string ValidarUnicidad(string[] parameters, object[] parametros)
        {
            // Reads the control value at position 0 and the table at position 1 of parametros[0].
            // It fails if any row's parameters[2] column holds the same text, compared exactly.
            // Example: control "X1" and a row holding "X1" give the message, while "x1" passes.
            if (parameters.Count() < 3 || parametros.Count() < 1)
            {
                return "Cantidad de parámetros incorrectos en ValidarUnicidad";
            }
            KeyValuePair<string, object> campoCtrl = getKeyValuePair(parametros, 0);
            KeyValuePair<string, object> kVPCampoToCheck = getKeyValuePair(parametros, 1);
            string colName = parameters[2];
            string msg = string.Empty;
            var dt = kVPCampoToCheck.Value as DataTable;

            var filterRows = from filterDt in dt.AsEnumerable()
                             where filterDt[colName].ToString() == campoCtrl.Value.ToString()
                             select filterDt;

            if (filterRows.Count() > 0)
            {
                return string.Format("No puede existir un mismo valor ({0}) informado en <{1}> y <{2}> en <{3}>.",
                    campoCtrl.Value, FormatearLabel(campoCtrl.Key), FormatearLabel(colName), FormatearLabel(dt.TableName));
            }
            return msg;
        }

        /// <summary>
        /// Checks every row of dt. Its end date, in the column named after the dot in
        /// parameters[1], must be strictly later than the start date at position 0 of
        /// parametros[0]; ValidarFechasExclusiva does the comparison. Rows where either date is
        /// empty pass. The messages from all rows are concatenated.
        /// </summary>
        public string ValidarFechasTbl(string[] parameters, object[] parametros, DataTable dt)
        {
            if (dt.Rows.Count == 0)
            {
                return string.Empty;
            }

            string msg = string.Empty;
            KeyValuePair<string, object> keyFechaInicio = getKeyValuePair(parametros, 0);
            string colFechaFin = parameters[1].Split('.')[1];

            Dictionary<string, object> val = new Dictionary<string, object>();
            foreach (DataRow row in dt.Rows)
            {
                string valFechaFin = row[colFechaFin].ToString();
                val.Add(keyFechaInicio.Key, keyFechaInicio.Value);
                val.Add(colFechaFin, valFechaFin);
                msg += ValidarFechasExclusiva(val);
                // Clearing lets the next row add the same two keys again; a second Add of an
                // existing key would throw. If the start key equals the end column name, the very
                // first Add pair already throws.
                val.Clear();
            }

            return msg;
        }

        #region validaciones genéricas (vienen de upg2)

        /// <summary>
        /// Fails if any two values are the same text, compared exactly. Blank values count too, so
        /// two empty fields are "equal". Example: {A: "1", B: "2", C: "1"} has "1" twice and gives
        /// the message listing all keys. At least two entries are needed.
        /// </summary>
        public string ValidarCamposIguales(Dictionary<string, object> campos)
        {
            if (campos.Count > 1)
            {
                string msg = "";
                List<string> valores = new List<string>();
                for (int i = 0; i < campos.Count; i++)
                {
                    valores.Add(campos.ElementAt(i).Value.ToString());
                    msg += campos.ElementAt(i).Key + ", ";
                }
                bool bIguales = false;
                foreach (string campo in valores)
                {
                    if (valores.Where(s => s == campo).Count() > 1)
                        bIguales = true;
                }

                if (bIguales)
                    return "Los campos " + msg + " no pueden contener el mismo valor entre sí.";
                return "";
            }
            return "La función de Validación de Campos Iguales debe recibir más de 1 campo por parámetro.";
        }
        /// <summary>
        /// Takes exactly one entry, whose value must parse as a date in the current culture and not
        /// lie after today. An empty value fails to parse and is reported as invalid.
        /// </summary>
        public string ValidarFechaInusualidad(Dictionary<string, object> FechaInusualidad)
        {
            if (FechaInusualidad.Count == 1)
            {
                string fechaName;
                KeyValuePair<string, object> controlFechaInusualidad = FechaInusualidad.ElementAt(0);
                fechaName = controlFechaInusualidad.Key;

                DateTime fecha;
                bool isDate = DateTime.TryParse(FechaInusualidad.ElementAt(0).Value.ToString(), out fecha);
                if (!isDate)
                {
                    return "La Fecha del campo " + fechaName + " no es válida.";
                }

                // TimeSpan.Days truncates toward zero, so a date less than one whole day ahead
                // gives 0 and passes. Example: a value five hours from now gives about -0.2 days,
                // which truncates to 0.
                int diasDiferencia = (DateTime.Now - fecha).Days;
                if (diasDiferencia < 0)
                {
                    return "La fecha del campo " + fechaName + " no puede ser mayor al día de hoy.";
                }
            }
            else
            {
                return "La función de validación de la Fecha de Inusualidad debe recibir la Fecha de Inusualidad como parámetros.";
            }
            return "";
        }

        /// <summary>
        /// Devuelve el mensaje de validación correspondiente.
        /// </summary>
        /// <param name="personas">Diccionario que contiene el nombre del campo y su valor correspondiente</param>
        /// <returns></returns>
        public string ValidarPersonaVinculada(Dictionary<string, object> personas)
        {
            // Passes when at least one entry has a value that is neither empty nor exactly
            // "Elegir...". Otherwise the message lists every key. With no entries at all, the
            // method returns its own parameter message.
            if (personas.Count > 0)
            {
                string msg = "";
                bool valNull = false;
                for (int i = 0; i < personas.Count; i++)
                {
                    msg += personas.ElementAt(i).Key + ", ";

                    var persona = personas.ElementAt(i);
                    if (!string.IsNullOrEmpty(persona.Value.ToString()))
                    {
                        //si la persona informó un valor [Elegir...] en el combo no valida.
                        if (personas.ElementAt(i).Value.ToString() != "Elegir...")
                        {
                            valNull = true;
                        }
                    }
                }
                if (valNull)
                {
                    return "";
                }
                else
                {
                    return "Debe completar con al menos una Persona Vinculada en alguno de los siguientes campos: " + msg + ".";
                }
            }
            return "La función de Validación Personas Vinculadas debe recibir al menos una Persona por parámetro.";
        }
        /// <summary>
        /// Entry 0 is a flag read with bool.TryParse, so only "true" or "false" in any case is
        /// understood; "SI" reads as false and the check is skipped. When the flag is true, the
        /// flag entry is removed from the caller's dictionary and the rest goes to
        /// ValidarPersonaVinculada. The caller therefore holds one entry fewer afterwards.
        /// </summary>
        public string ValidarSiPoseePersonaVinculada(Dictionary<string, object> personas)
        {
            if (personas.Count > 1)
            {
                bool siPoseeVinculo = false;
                KeyValuePair<string, object> kvPoseePersona = personas.ElementAt(0);

                bool.TryParse(kvPoseePersona.Value.ToString(), out siPoseeVinculo);
                if (siPoseeVinculo)
                {
                    personas.Remove(personas.ElementAt(0).Key);
                    return ValidarPersonaVinculada(personas);
                }
                return "";
            }
            return "Error al ejecutar la función que Valida si posee Personas Vinculadas.";
        }
        /// <summary>
        /// Valida si el tipo de producto ingresado cumple con alguna validación extra.
        /// </summary>
        /// <param name="productos">Diccionario de 2 valores ({producto}, {tipo de producto})</param>
        /// <returns></returns>
        public string ValidarTipoProducto(Dictionary<string, object> productos)
        {

            // For "cuenta corriente" or "caja de ahorros", the product value must be 22 characters
            // long, and its first 8 and last 14 characters must each parse as long. Other product
            // types pass unchecked. Exactly two entries are needed.
            if (productos.Count == 2)
            {

                string producto = productos.ElementAt(0).Value.ToString();
                string productoName = productos.ElementAt(0).Key;
                string tipoProducto = productos.ElementAt(1).Value.ToString();
                string tipoProductoName = productos.ElementAt(1).Key;
                if (tipoProducto.ToLower() == "cuenta corriente" || tipoProducto.ToLower() == "caja de ahorros")
                {
                    if (producto.Length != 22)
                    {
                        return "El valor del campo " + productoName + ", no es un formato de CBU válido.";
                    }

                    long res;
                    // Checking in two blocks keeps each part within the range of long; 22 digits
                    // together would overflow it.
                    string blqCBU1 = producto.Substring(0, 8);
                    if (!long.TryParse(blqCBU1, out res))
                    {
                        return "El valor del campo " + productoName + ", no es un formato de CBU válido.";
                    }
                    string blqCBU2 = producto.Substring(8, 14);
                    if (!long.TryParse(blqCBU2, out res))
                    {
                        return "El valor del campo " + productoName + ", no es un formato de CBU válido.";
                    }
                }
                return "";
            }
            return "La función de Validación de Tipo de Producto debe recibir el valor del Producto y su Tipo por parámetro.";
        }
        /// <summary>
        /// An empty value passes. Otherwise the date must lie strictly between 120 years ago and
        /// now. A date equal to or after now, or one 121 years back, gets the invalid-date message.
        /// </summary>
        public string ValidarFechaNacimiento(Dictionary<string, object> fechaNacimiento)
        {
            if (fechaNacimiento.Count == 1)
            {
                KeyValuePair<string, object> controlFechaNac = fechaNacimiento.ElementAt(0);
                string fechaName = controlFechaNac.Key;

                if (controlFechaNac.Value.ToString() != "")
                {
                    DateTime fechaNac;
                    bool isDate = DateTime.TryParse(controlFechaNac.Value.ToString(), out fechaNac);
                    if (!isDate)
                    {
                        return "La Fecha de Nac. del campo " + fechaName + " no es válida.";
                    }

                    //Rango de años que debe tener la persona para ser válida
                    DateTime maxYear = DateTime.Now.AddYears(-120);
                    DateTime minYear = DateTime.Now;
                    if (fechaNac < minYear && fechaNac > maxYear)
                    {
                        return "";
                    }
                    else
                    {
                        return "La Fecha de Nac. del campo " + fechaName + " no es válida.";
                    }
                }
                return "";
            }
            return "La función de Validación de Fecha de Nac. solo puede procesar una fecha a la vez.";
        }
        /// <summary>
        /// An empty value passes. A parsed date up to and including the current moment passes, and
        /// later dates fail.
        /// </summary>
        public string ValidarFechaGenerica(Dictionary<string, object> fechaGenerica)
        {
            if (fechaGenerica.Count == 1)
            {
                KeyValuePair<string, object> controlFecha = fechaGenerica.ElementAt(0);
                string fechaName = controlFecha.Key;

                if (controlFecha.Value.ToString() != "")
                {
                    DateTime fechaGen;
                    bool isDate = DateTime.TryParse(controlFecha.Value.ToString(), out fechaGen);
                    if (!isDate)
                    {
                        return "La Fecha del campo " + fechaName + " no es válida.";
                    }

                    DateTime maxFecha = DateTime.Now;
                    if (fechaGen <= maxFecha)
                    {
                        return "";
                    }
                    else
                    {
                        return "La Fecha del campo " + fechaName + " no puede ser posterior a la fecha actual.";
                    }
                }
                return "";
            }
            return "La función de Validación de Fecha solo puede procesar una fecha a la vez.";
        }
        /// <summary>
        /// Nothing is checked unless both values are filled. Then both must parse, the second may
        /// not be after now, and the first may not be after the second; equal dates pass. Example:
        /// a first date later than the second gives the "no puede ser inferior" message for the
        /// second field.
        /// </summary>
        public string CompararFechas(Dictionary<string, object> Fechas)
        {
            if (Fechas.Count == 2)
            {
                KeyValuePair<string, object> controlFechaInf = Fechas.ElementAt(0);
                KeyValuePair<string, object> controlFechaSup = Fechas.ElementAt(1);

                if (controlFechaInf.Value.ToString() != "" && controlFechaSup.Value.ToString() != "")
                {
                    DateTime fechaInf;
                    bool isDate = DateTime.TryParse(controlFechaInf.Value.ToString(), out fechaInf);
                    if (!isDate)
                    {
                        return "La Fecha del campo " + controlFechaInf.Key + " no es válida.";
                    }
                    DateTime fechaSup;
                    isDate = DateTime.TryParse(controlFechaSup.Value.ToString(), out fechaSup);
                    if (!isDate)
                    {
                        return "La Fecha del campo " + controlFechaSup.Key + " no es válida.";
                    }
                    if (fechaSup > DateTime.Now)
                    {
                        return "La Fecha del campo " + controlFechaSup.Key + " no puede ser posterior a la fecha actual.";
                    }
                    if (fechaInf <= fechaSup)
                    {
                        return "";
                    }
                    else
                    {
                        return "La Fecha del campo " + controlFechaSup.Key + " no puede ser inferior a la fecha del campo " + controlFechaInf.Key + ".";
                    }
                }
                return "";
            }
            return "La función de Comparación de Fechas solo puede procesar dos fechas a la vez.";
        }
        /// <summary>
        /// Despite the names inf and sup, the rule is that the second amount may not exceed the
        /// first. Example: 500 then 800 gives the message, while 800 then 500 gives "". Both
        /// amounts must be whole numbers that fit in long, and one empty value skips the check.
        /// </summary>
        public string CompararMontos(Dictionary<string, object> montos)
        {
            if (montos.Count == 2)
            {
                KeyValuePair<string, object> controlMontoInf = montos.ElementAt(0);
                KeyValuePair<string, object> controlMontoSup = montos.ElementAt(1);
                if (controlMontoInf.Value.ToString() != "" && controlMontoSup.Value.ToString() != "")
                {
                    long montoInf;
                    bool isMonto = long.TryParse(controlMontoInf.Value.ToString(), out montoInf);
                    if (!isMonto)
                    {
                        return "El Monto del campo " + controlMontoInf.Key + " no es un monto válido.";
                    }
                    long montoSup;
                    isMonto = long.TryParse(controlMontoSup.Value.ToString(), out montoSup);
                    if (!isMonto)
                    {
                        return "El Monto del campo " + controlMontoSup.Key + " no es un monto válido.";
                    }
                    if (montoSup > montoInf)
                    {
                        return "El Monto del campo " + controlMontoSup.Key + " no puede ser superior al monto del campo " + controlMontoInf.Key + ".";
                    }
                    return "";
                }
                return "";
            }
            return "La función de Comparación de Montos solo puede procesar dos montos a la vez.";
        }
        /// <summary>
        /// Sums all values as decimals (current culture; values that do not parse count as 0) and
        /// fails above 100, so exactly 100 passes. Example: 60 and 50 add up to 110, which gives
        /// the message.
        /// </summary>
        public string CompararPorcentajes(Dictionary<string, object> Porcentajes)
        {
            if (Porcentajes.Count > 1)
            {
                decimal suma = new decimal(0);
                string camposNames = "";
                foreach (KeyValuePair<string, object> kVP in Porcentajes)
                {
                    decimal porcent = new decimal(0);
                    decimal.TryParse(kVP.Value.ToString(), out porcent);
                    suma += porcent;
                    camposNames += kVP.Key + ", ";
                }

                if (suma > 100)
                {
                    return "La suma de los Porcentajes de los campos: " + camposNames + "no puede superar el 100.";
                }
                return "";
            }
            return "La función de Comparación de Porcentajes puede procesar como mínimo dos porcentajes.";
        }
        /// <summary>
        /// Runs the format and check-digit validation first. Only a CUIT that passes it is then
        /// checked for a prefix that suits the person type: física or humana use 20, 23, 24, 27 and
        /// 50, and jurídica uses 30, 33, 34 and 55. The type is matched by lowercase substring,
        /// accents included. Any other type returns "Tipo de persona desconocido", even for an
        /// empty CUIT.
        /// </summary>
        public string ValidarCUITPersona(Dictionary<string, object> Cuit, string tipoPersona)
        {
            //verifica el formato del CUIT
            string msg = ValidarCUIT(Cuit);

            if (msg.Equals(""))
            {
                KeyValuePair<string, object> controlCUIT = Cuit.ElementAt(0);
                string cuitName = controlCUIT.Key;
                string cuitVal = controlCUIT.Value.ToString();

                //Verifica que el CUIT pertenezca a una persona humana o a una persona jurídica
                string prefijos = "";
                string[] aCuit = null;
                if (tipoPersona.ToLower().Contains("física") || tipoPersona.ToLower().Contains("humana"))
                {
                    prefijos = "20,23,24,27,50";
                    aCuit = prefijos.Split(',');
                }
                else if (tipoPersona.ToLower().Contains("jurídica"))
                {
                    prefijos = "30,33,34,55";
                    aCuit = prefijos.Split(',');
                }
                else
                {
                    return "Tipo de persona desconocido";
                }

                // An empty CUIT passes ValidarCUIT and has no prefix to check.
                if (cuitVal != "" && !aCuit.Contains(cuitVal.ToString().Substring(0, 2)))
                {
                    msg = "El CUIT del campo " + cuitName + " posee un Prefijo no válido para el tipo de persona " + tipoPersona;
                }
            }
            return msg;
        }
        /// <summary>
        /// Takes exactly one entry and passes the same text both as CUITnro and as ValorCUIT to the
        /// private overload.
        /// </summary>
        public string ValidarCUIT(Dictionary<string, object> Cuit)
        {
            if (Cuit.Count == 1)
            {
                KeyValuePair<string, object> controlCUIT = Cuit.ElementAt(0);
                string cuitName = controlCUIT.Key;
                string CUITnro = controlCUIT.Value.ToString();
                string cuitVal = controlCUIT.Value.ToString();
                return ValidarCUIT(cuitName, CUITnro, cuitVal);
            }
            return "La función de Validación de CUIT solo puede procesar un CUIT a la vez";
        }

        /// <summary>
        /// An empty CUITnro passes. Otherwise ValorCUIT must parse as long, and the number's
        /// canonical text must have 11 digits, start with a listed prefix and carry a correct check
        /// digit. The long conversion drops leading zeros and any surrounding whitespace that
        /// long.TryParse accepts, so those never reach the later tests.
        /// </summary>
        private string ValidarCUIT(string NombreCampo, string CUITnro, string ValorCUIT)
        {
            if (CUITnro != "")
            {
                long valor = 0;
                if (!long.TryParse(ValorCUIT, out valor))
                {
                    return "El CUIT del campo " + NombreCampo + " no es válido. Compruebe que el mismo no contenga guiones.";
                }

                CUITnro = valor.ToString();

                if (CUITnro.Length != 11)
                {
                    return "El CUIT del campo " + NombreCampo + " no es un nro de CUIT válido";
                }

                string prefijos = "20,27,30,23,33,24,34,50,55";
                List<string> aCuit = prefijos.Split(',').ToList<string>();
                if (!aCuit.Contains(CUITnro.Substring(0, 2)))
                {
                    return "El CUIT del campo " + NombreCampo + " no es un nro de CUIT válido";
                }

                //Expresión Regular para letras
                Regex regEx = new Regex("[A-Za-z_]");

                if (regEx.IsMatch(CUITnro))
                {
                    return "El CUIT del campo " + NombreCampo + " no es un nro de CUIT válido";
                }
                double num;
                if (!double.TryParse(CUITnro, out num))
                {
                    return "El CUIT del campo " + NombreCampo + " no es un nro de CUIT válido";
                }
                if (num.ToString().Length != 11)
                {
                    return "El CUIT del campo " + NombreCampo + " no es un nro de CUIT válido";
                }

                // For the check digit, the first ten digits are weighted 5,4,3,2,7,6,5,4,3,2, and
                // (11 - sum % 11) % 11 must equal the last digit. Example: a sum of 99 leaves
                // remainder 0, so the last digit must be 0. A sum of 100 leaves remainder 1,
                // giving 10, which no single digit can equal, so such a number fails.
                char[] aux = CUITnro.ToCharArray();
                double Sumatoria = 0.0;
                int Adder = 0;
                int m = 7;
                int m2 = 5;
                for (int i = 0; i != 10; i++)
                {
                    if (m2 >= 2)
                    {
                        Sumatoria = Sumatoria + (char.GetNumericValue(aux[i]) * (m2));
                    }
                    else
                    {
                        // Adder switches on at the fifth digit, once m2 has dropped to 1, and
                        // stays on. From then on m supplies the weights 7 down to 2.
                        Adder = 1;
                    }

                    if (Adder == 1)
                    {
                        if (m >= 2)
                        {
                            Sumatoria = Sumatoria + (char.GetNumericValue(aux[i]) * (m));
                            m--;
                        }
                    }
                    m2--;
                }
                if (((11 - (Sumatoria % 11)) % 11) == char.GetNumericValue(aux[aux.Length - 1]))
                {
                    return "";
                }
                else
                {
                    return "El CUIT del campo " + NombreCampo + " no es un nro de CUIT válido";
                }
            }
            return "";
        }
        /// <summary>
        /// Needs exactly two entries, the CUIT and the person type; any other count returns "". A
        /// blank CUIT passes. After the format and check-digit test, the prefix must suit the type.
        /// Here "sucesión indivisa" joins the human group and "otro" the legal group. The prefix is
        /// read from the value as entered, not from the parsed number.
        /// </summary>
        public string ValidarCUITPersonaFormulario(Dictionary<string, object> valores)
        {
            if (valores.Count == 2)
            {
                KeyValuePair<string, object> controlCUIT = valores.ElementAt(0);
                string cuitName = FormatearLabel(controlCUIT.Key);
                string cuitVal = controlCUIT.Value.ToString();
                string cuitVal2 = controlCUIT.Value.ToString();
                string tipoPersona = valores.ElementAt(1).Value.ToString();

                if (cuitVal2.Trim() == string.Empty)
                {
                    return "";
                }

                string msg = ValidarCUIT(cuitName, cuitVal, cuitVal2);
                if (msg.Equals(""))
                {
                    //Verifica que el CUIT pertenezca a una persona humana o a una persona jurídica
                    string[] prefijos = null;
                    if (tipoPersona.ToLower().Contains("física") || tipoPersona.ToLower().Contains("humana") || tipoPersona.ToLower().Contains("sucesión indivisa"))
                    {
                        string prefStr = "20,23,24,27,50";
                        prefijos = prefStr.Split(',');
                    }
                    else if (tipoPersona.ToLower().Contains("jurídica") || tipoPersona.ToLower().Contains("otro"))
                    {
                        string prefStr = "30,33,34,55";
                        prefijos = prefStr.Split(',');
                    }
                    else
                    {
                        return "Tipo de persona desconocido";
                    }

                    if (!prefijos.Contains(cuitVal2.ToString().Substring(0, 2)))
                    {
                        msg = "El CUIT del campo " + cuitName + " posee un Prefijo no válido para el tipo de persona " + tipoPersona;
                    }
                }
                return msg;
            }
            return "";
        }

        /// <summary>
        /// Entry 0 is a condition. "Elegir..." is rejected. "SI" needs a second entry holding a
        /// table with at least one row, and "NO" needs that table to be empty. Other values pass;
        /// the comparison is case-sensitive, so "Si" passes without checks. Exceptions are caught
        /// and their message is returned as the validation text.
        /// </summary>
        public string ValidarMinimoUnaFilaConCondicion(Dictionary<string, object> tabla)
        {
            try
            {
                string campoControl = tabla.ElementAt(0).Key;
                string valCondicion = tabla.ElementAt(0).Value.ToString();
                if (valCondicion == "Elegir...")
                {
                    return "Debe generar una respuesta para la condición " + campoControl + ".";
                }

                if (valCondicion == "SI")
                {
                    if (tabla.Count == 2)
                    {
                        DataTable dt = tabla.ElementAt(1).Value as DataTable;
                        if (dt.Rows.Count == 0)
                        {
                            return "Debe completar con al menos un/a " + dt.TableName;
                        }
                        else
                        {
                            return "";
                        }
                    }
                    else if (tabla.Count == 1)
                    {
                        return "La condición " + campoControl + " afirmativamente implica que debe agregar registros para informar.";
                    }
                    else
                    {
                        return "La función de validación condicional solo puede verificar la existencia de 1 tabla como máximo junto con una condición.";
                    }
                }
                else if (valCondicion == "NO")
                {
                    // There is no count check before ElementAt(1). With a single entry, ElementAt
                    // throws ArgumentOutOfRangeException, and the catch returns its message.
                    DataTable dt = tabla.ElementAt(1).Value as DataTable;
                    if (dt.Rows.Count != 0)
                    {
                        return "La condición " + campoControl + " negativamente implica que no debe agregar registros para informar.";
                    }
                    else
                    {
                        return "";
                    }
                }

                return "";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
        /// <summary>
        /// Same as ValidarMinimoUnaFilaConCondicion, except that under "SI" the table must hold
        /// exactly one row. Zero rows and two or more rows each have their own message.
        /// </summary>
        public string ValidarUnicamenteUnaFilaConCondicion(Dictionary<string, object> tabla)
        {
            try
            {
                string campoControl = tabla.ElementAt(0).Key;
                string valCondicion = tabla.ElementAt(0).Value.ToString();
                if (valCondicion == "Elegir...")
                {
                    return "Debe generar una respuesta para la condición " + campoControl + ".";
                }

                if (valCondicion == "SI")
                {
                    if (tabla.Count == 2)
                    {
                        DataTable dt = tabla.ElementAt(1).Value as DataTable;
                        if (dt.Rows.Count == 0)
                        {
                            return "Debe completar con al menos un/a " + dt.TableName;
                        }
                        else if (dt.Rows.Count == 1)
                        {
                            return "";
                        }
                        else
                        {
                            return "Debe completar con solamente un registro la tabla de " + dt.TableName;
                        }
                    }
                    else if (tabla.Count == 1)
                    {
                        return "La condición " + campoControl + " afirmativamente implica que debe agregar registros para informar.";
                    }
                    else
                    {
                        return "La función de validación condicional solo puede verificar la existencia de 1 tabla como máximo junto con una condición.";
                    }
                }
                else if (valCondicion == "NO")
                {
                    DataTable dt = tabla.ElementAt(1).Value as DataTable;
                    if (dt.Rows.Count != 0)
                    {
                        return "La condición " + campoControl + " negativamente implica que no debe agregar registros para informar.";
                    }
                    else
                    {
                        return "";
                    }
                }

                return "";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
        /// <summary>
        /// Mirror image of ValidarUnicamenteUnaFilaConCondicion: "NO" requires exactly one row and
        /// "SI" requires none.
        /// </summary>
        public string ValidarUnicamenteUnaFilaConCondicionNegativa(Dictionary<string, object> tabla)
        {
            try
            {
                string campoControl = tabla.ElementAt(0).Key;
                string valCondicion = tabla.ElementAt(0).Value.ToString();
                if (valCondicion == "Elegir...")
                {
                    return "Debe generar una respuesta para la condición " + campoControl + ".";
                }

                if (valCondicion == "NO")
                {
                    if (tabla.Count == 2)
                    {
                        DataTable dt = tabla.ElementAt(1).Value as DataTable;
                        if (dt.Rows.Count == 0)
                        {
                            return "Debe completar con al menos un/a " + dt.TableName;
                        }
                        else if (dt.Rows.Count == 1)
                        {
                            return "";
                        }
                        else
                        {
                            return "Debe completar con solamente un registro la tabla de " + dt.TableName;
                        }
                    }
                    else if (tabla.Count == 1)
                    {
                        return "La condición " + campoControl + " negativamente implica que debe agregar registros para informar.";
                    }
                    else
                    {
                        return "La función de validación condicional solo puede verificar la existencia de 1 tabla como máximo junto con una condición.";
                    }
                }
                else if (valCondicion == "SI")
                {
                    DataTable dt = tabla.ElementAt(1).Value as DataTable;
                    if (dt.Rows.Count != 0)
                    {
                        return "La condición " + campoControl + " afirmativamente implica que no debe agregar registros para informar.";
                    }
                    else
                    {
                        return "";
                    }
                }

                return "";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
        /// <summary>
        /// Takes one table entry, whose table must hold exactly one row.
        /// </summary>
        public string ValidarUnicamenteUnaFila(Dictionary<string, object> Personas)
        {
            if (Personas.Count == 1)
            {
                DataTable per_ord1 = Personas.ElementAt(0).Value as DataTable;

                if (per_ord1.Rows.Count == 0)
                {
                    return "Debe completar con un/a registro la tabla " + FormatearLabel(per_ord1.TableName);
                }
                else if (per_ord1.Rows.Count == 1)
                {
                    return "";
                }
                else
                {
                    return "Debe completar con solamente un registro la tabla " + FormatearLabel(per_ord1.TableName);
                }
            }
            return "La función de Validación solo puede verificar la existencia de 1 tabla como máximo.";

        }
        /// <summary>
        /// Entry 0's key is a column name present in both tables; its value is ignored. Every row
        /// of the third table needs a row in the second table whose same column equals the value
        /// followed by " (", the second table's name and ")". Example: "X1" with table "Personas"
        /// is looked up as "X1 (Personas)". The first value not found returns its message.
        /// </summary>
        public string ValidarExistenciaCampoTabla(Dictionary<string, object> tabla)
        {
            try
            {
                if (tabla.Count == 3)
                {
                    string campoControl = tabla.ElementAt(0).Key;
                    DataTable tablaInfo = tabla.ElementAt(1).Value as DataTable;
                    DataTable tablaTocheck = tabla.ElementAt(2).Value as DataTable;

                    bool existente = false;
                    foreach (DataRow drTbl2 in tablaTocheck.Rows)
                    {
                        string valorBuscado;
                        if (drTbl2[campoControl] == null)
                        {
                            return "La tabla " + tablaTocheck.TableName + " tiene valores nulos en el campo " + campoControl + ".";
                        }
                        valorBuscado = drTbl2[campoControl].ToString() + " (" + FormatearLabel(tablaInfo.TableName) + ")";

                        foreach (DataRow drTbl in tablaInfo.Rows)
                        {
                            if (drTbl[campoControl].ToString() == valorBuscado)
                            {
                                existente = true;
                            }
                        }
                        if (!existente)
                        {
                            return "El valor " + valorBuscado + " no se encuentra dentro de la tabla " + tablaInfo.TableName + ".";
                        }
                        // Reset, so each row of tablaTocheck needs a match of its own.
                        existente = false;
                    }
                    return "";
                }
                return "La función de validación solo puede funcionar con la existencia de 3 parámetros.";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>
        /// Compares the integer in entry 0 (0 if it does not parse) with the row count of the table
        /// in entry 1, so an empty field matches an empty grid. A single entry gets a message
        /// saying rows are needed, and more than two entries get the count message.
        /// </summary>
        public string ValidarCantidadIngresadaEnCampoPorCantidadFilasEnTabla(Dictionary<string, object> tabla)
        {
            try
            {
                if (tabla.Count == 2)
                {
                    string campoControl = tabla.ElementAt(0).Key;
                    int valCondicion = 0;
                    int.TryParse(tabla.ElementAt(0).Value.ToString(), out valCondicion);
                    DataTable grilla = tabla.ElementAt(1).Value as DataTable;

                    if (grilla.Rows.Count == valCondicion)
                    {
                        return "";
                    }
                    else
                    {
                        return "Debe completar la tabla " + grilla.TableName + " con la misma cantidad ingresada en el campo " + campoControl;
                    }
                }
                else if (tabla.Count == 1)
                {
                    string campoControl = tabla.ElementAt(0).Key;
                    return "La condición " + campoControl + " afirmativamente implica que debe agregar registros para informar.";
                }
                else
                {
                    return "La función de validación condicional solo puede verificar la existencia de 1 tabla como máximo junto con una condición.";
                }
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>
        /// Applies the same 22-character and two-block checks as ValidarTipoProducto, but a blank
        /// value passes and no product type is consulted.
        /// </summary>
        public string ValidarCBU(Dictionary<string, object> valor)
        {
            if (valor.Count == 1)
            {
                string valorValidar = valor.ElementAt(0).Value.ToString();
                string Nombre = valor.ElementAt(0).Key;
                if (valorValidar.Trim() == "")
                {
                    return "";
                }
                if (valorValidar.Length != 22)
                {
                    return "El valor del campo " + Nombre + ", no es un formato de CBU válido.";
                }

                long res;
                string blqCBU1 = valorValidar.Substring(0, 8);
                if (!long.TryParse(blqCBU1, out res))
                {
                    return "El valor del campo " + Nombre + ", no es un formato de CBU válido.";
                }
                string blqCBU2 = valorValidar.Substring(8, 14);
                if (!long.TryParse(blqCBU2, out res))
                {
                    return "El valor del campo " + Nombre + ", no es un formato de CBU válido.";
                }
                return "";
            }
            return "La función de Validación de CBU debe recibir el valor del mismo para verificarlo.";
        }
        /// <summary>
        /// Six entries in fixed order: acting-in-own-name answer, person type, nationality, birth
        /// country, CUIT and the "no posee CUIT" answer. The CUIT is required when that answer is
        /// "no", the type is "persona jurídica", or entry 0 is exactly "Vinculado al producto
        /// operado". For "persona física", nationality may not be "Elegir..." and birth country may
        /// not be empty. Any other count returns "".
        /// </summary>
        public string ValidarSujetosVinculadosProductos_CUIT_Documento(Dictionary<string, object> valor)
        {

            string msg = string.Empty;
            if (valor.Count == 6)
            {
                string VinculadoActuaAlNombreProp = valor.ElementAt(0).Value.ToString().Trim();
                string TipoPersona = valor.ElementAt(1).Value.ToString().Trim();
                string Nacionalidad = valor.ElementAt(2).Value.ToString().Trim();
                string PaisNac = valor.ElementAt(3).Value.ToString().Trim();
                string CUIT = valor.ElementAt(4).Value.ToString().Trim();
                string NoPoseeCUIT = valor.ElementAt(5).Value.ToString().Trim();

                //si posee el CUIT ("No posee CUIT": no), el Tipo de Persona es jurídica o es vinculado al producto operado, debe existir el CUIT
                if (NoPoseeCUIT.ToLower().Trim() == "no" || TipoPersona.ToLower().Trim() == "persona jurídica"
                    || VinculadoActuaAlNombreProp == "Vinculado al producto operado")
                {
                    if (CUIT == "")
                    {
                        msg = "Debe ingresar un valor en " + FormatearLabel(valor.ElementAt(4).Key) + ".";
                        return msg;
                    }
                }

                //si es persona física, debe existir pais y nacionalidad
                if (TipoPersona.ToLower().Trim() == "persona física")
                {
                    if (Nacionalidad == "Elegir..." || PaisNac == "")
                    {
                        msg = "Debe ingresar un valor en los campos " + FormatearLabel(valor.ElementAt(2).Key) + " y " + FormatearLabel(valor.ElementAt(3).Key);
                        return msg;
                    }
                }
                msg = "";
            }
            return msg;
        }

        /// <summary>
        /// Takes one entry; only the exact placeholder "Elegir..." fails.
        /// </summary>
        public string RequerirExteriorizacion(Dictionary<string, object> ExtVol)
        {
            if (ExtVol.Count == 1)
            {
                KeyValuePair<string, object> kvPair = ExtVol.ElementAt(0);
                string valControl = kvPair.Key;
                string valExternal = kvPair.Value.ToString();

                if (valExternal == "Elegir...")
                {
                    return "Seleccionar un valor válido para el campo " + valControl;
                }

                return "";
            }
            return "Error al ejecutar la función de Validación del campo Exteriorización Voluntaria";
        }
        /// <summary>
        /// Three entries: a SI/NO control and two percentages. The placeholder fails, and "SI" with
        /// both percentages empty fails. In every other case the two percentages (0 if they do not
        /// parse) may not add up to more than 100. Example: "NO" with 70 and 40 gives 110, which
        /// produces the message.
        /// </summary>
        public string ValidarPorcentajesDelMontoOperado(Dictionary<string, object> PorcentajesMonto)
        {
            if (PorcentajesMonto.Count == 3)
            {
                KeyValuePair<string, object> kvCtrl = PorcentajesMonto.ElementAt(0);
                string KVCtrl = kvCtrl.Key;
                string KVCtrlVal = kvCtrl.Value.ToString();

                if (KVCtrlVal == "Elegir...")
                {
                    return "Seleccionar un valor válido para el campo " + KVCtrl;
                }
                else
                {

                    string arrCtrl = PorcentajesMonto.ElementAt(1).Key + " y " + PorcentajesMonto.ElementAt(2).Key;

                    var ValPerOP = PorcentajesMonto.ElementAt(1).Value.ToString();
                    var ValPerOP1 = PorcentajesMonto.ElementAt(2).Value.ToString();

                    if (KVCtrlVal == "SI" && string.IsNullOrEmpty(ValPerOP) && string.IsNullOrEmpty(ValPerOP1))
                    {
                        return "Si selecciona SI para el campo " + KVCtrl + ", debe completar con al menos uno de los campos " + arrCtrl;
                    }

                    decimal suma = new decimal(0);
                    decimal valor = new decimal(0);
                    decimal.TryParse(ValPerOP, out valor);
                    suma += valor;
                    valor = new decimal(0);
                    decimal.TryParse(ValPerOP1, out valor);
                    suma += valor;

                    if (suma > 100)
                    {
                        return "La suma de los Porcentajes de los campos: " + arrCtrl + "no puede superar el 100.";
                    }

                    return "";
                }
            }
            return "Error al ejecutar la función de Validar Porcentajes del Monto Operado";
        }
        /// <summary>
        /// Two entries, the answer and a grid. "SI" with an empty grid fails; any other answer sets
        /// no requirement on the grid.
        /// </summary>
        public string ValidarExistenciaDelito(Dictionary<string, object> DelPrec)
        {
            if (DelPrec.Count == 2)
            {
                string valCSP;
                DataTable dtCard;

                valCSP = DelPrec.ElementAt(0).Value.ToString();
                string keyVal = DelPrec.ElementAt(0).Key;

                dtCard = DelPrec.ElementAt(1).Value as DataTable;

                if (valCSP == "Elegir...")
                {
                    return "Seleccionar un valor válido para el campo " + keyVal;
                }

                if (valCSP == "SI" && dtCard.Rows.Count == 0)
                {
                    return "Si conoce el Delito Precedente debe cargar al menos 1 ítem en la grilla " + dtCard.TableName;
                }

                return "";
            }
            return "Error al ejecutar la función de Validación de la existencia del Delito Precedente";
        }
        /// <summary>
        /// For the three product names, written in upper case and compared exactly, both the debit
        /// grid and the credit grid need at least one row. The debit grid is reported first.
        /// </summary>
        public string ValidarDebYCredXConceptoXProducto(Dictionary<string, object> ProdDebCred)
        {
            if (ProdDebCred.Count == 3)
            {
                string valorProd;
                DataTable DtDeb, DtCred;

                valorProd = ProdDebCred.ElementAt(0).Value.ToString();
                string campoProd = ProdDebCred.ElementAt(0).Key;

                DtDeb = ProdDebCred.ElementAt(1).Value as DataTable;
                DtCred = ProdDebCred.ElementAt(2).Value as DataTable;

                if (valorProd == "CAJA DE AHORROS" || valorProd == "CUENTA CORRIENTE" || valorProd == "CUENTA COMITENTE")
                {
                    if (DtDeb.Rows.Count == 0)
                    {
                        return "Si el producto seleccionado es " + valorProd + ", debe completar con al menos 1 elemento de la grilla " + DtDeb.TableName;
                    }
                    if (DtCred.Rows.Count == 0)
                    {
                        return "Si el producto seleccionado es " + valorProd + ", debe completar con al menos 1 elemento de la grilla " + DtCred.TableName;
                    }
                }
                return "";
            }
            return "Error al ejecutar la función de Validación de Débitos y Créditos discriminados por Concepto.";
        }
        /// <summary>
        /// Two entries, document type and number, and both must be filled for any check. The type
        /// text, with spaces turned into underscores, must name a TipoDocumento member. For the
        /// three national types, the number must be 1 to 8 digits with no leading zero, and at
        /// least 3 digits long. Example: "12" fails on length and "0123" on format. Other types
        /// need letters and digits only, with no leading zero.
        /// </summary>
        public string ValidarDOC(Dictionary<string, object> Doc)
        {
            string result = "";
            if (Doc.Count == 2)
            {
                KeyValuePair<string, object> controlDocTipo = Doc.ElementAt(0);
                string docTipoControl = FormatearLabel(controlDocTipo.Key);
                string docTipoVal = controlDocTipo.Value.ToString();

                KeyValuePair<string, object> controlDocVal = Doc.ElementAt(1);
                string docValControl = FormatearLabel(controlDocVal.Key);
                string docValVal = controlDocVal.Value.ToString();
                
                if (docTipoVal != "" && docValVal != "")
                {
                    // A type left at "Elegir..." or not in the list is not a document type.
                    TipoDocumento tipoDocumento;
                    // This Enum.TryParse overload is case-sensitive, so a type written in
                    // different case matches no member and gets the selection message.
                    if (!Enum.TryParse(docTipoVal.Replace(" ", "_"), out tipoDocumento))
                    {
                        return "Seleccionar un valor válido para el campo " + docTipoControl;
                    }
                    switch (tipoDocumento)
                    {
                        case TipoDocumento.Documento_Nacional_de_Identidad:
                        case TipoDocumento.Libreta_de_Enrolamiento:
                        case TipoDocumento.Libreta_Cívica:
                            if (!Regex.IsMatch(docValVal, "^[1-9]\\d{0,7}$"))
                            {
                                result = "El valor del campo " + docValControl + " no es un nro de " + docTipoVal + " válido";
                            }
                            int cantDig = 3;
                            // The length is checked only when the format passed, so at most one
                            // message is produced.
                            if (result == "" && docValVal.Length < cantDig)
                            {
                                result = string.Format("El valor del campo {0} debe ser mayor o igual a {1} dígitos", docValControl, cantDig);
                            }
                            break;
                        default:
                            if (!Regex.IsMatch(docValVal, "^[a-zA-Z0-9]+$"))
                            {
                                result = "El valor del campo " + docValControl + " contiene caracteres inválidos";
                            }
                            else if (!docValVal.TrimStart('0').Equals(docValVal))
                            {
                                result = "El campo " + docValControl + " no posee un valor de " + docTipoVal + " válido. Si el valor ingresado comienza con ceros a la izquierda quitarlos.";
                            }
                            break;
                    }
                }
                return result;
            }
            return "Error al ejecutar la función de Validación del Nro de Documento";
        }
        /// <summary>
        /// Two grids; fails only when both are empty.
        /// </summary>
        public string ValidarPersonas(Dictionary<string, object> Personas)
        {
            if (Personas.Count == 2)
            {
                DataTable per_ord1, per_ord2;

                KeyValuePair<string, object> controlPersona = Personas.ElementAt(0);
                per_ord1 = controlPersona.Value as DataTable;

                per_ord2 = Personas.ElementAt(1).Value as DataTable;

                if (per_ord1.Rows.Count == 0 && per_ord2.Rows.Count == 0)
                {
                    return "Debe completar con al menos un/a " + per_ord1.TableName + " o un/a " + per_ord2.TableName;
                }
                return "";
            }
            return "La función de Validación de Personas solo puede verificar la existencia de 2 personas como máximo.";
        }
        /// <summary>
        /// Three entries: an exact "SI" answer and two person grids whose row counts are added.
        /// "SI" with zero rows in total fails.
        /// </summary>
        public string ValidarTitularesCapitalSocial(Dictionary<string, object> Personas)
        {
            if (Personas.Count == 3)
            {
                string valorControl;
                DataTable per_1, per_2;

                KeyValuePair<string, object> controlTitCapSoc = Personas.ElementAt(0);
                valorControl = controlTitCapSoc.Value.ToString();

                KeyValuePair<string, object> controlTit = Personas.ElementAt(1);
                per_1 = controlTit.Value as DataTable;

                per_2 = Personas.ElementAt(2).Value as DataTable;

                int cant = (per_1.Rows.Count + per_2.Rows.Count);

                if (valorControl == "SI" && cant < 1)
                {
                    return "Debe completar al menos 1 Persona Titular del Capital Social, independientemente que sea Física o Jurídica (Secciones: " + per_1.TableName + " y " + per_2.TableName + ").";
                }
                return "";
            }
            return "Error al ejecutar la función de Validación de Titulares del Capital Social.";
        }
        /// <summary>
        /// Needs at least two grids and fails when their total row count is zero. Every value must
        /// be a DataTable; otherwise the as-cast yields null and Rows throws.
        /// </summary>
        public string ValidarGrillas(Dictionary<string, object> Grillas)
        {
            if (Grillas.Count > 1)
            {
                string msg = "Debe completar con al menos un/a ";
                int Filas = 0;
                for (int i = 0; i < Grillas.Count; i++)
                {
                    Filas += (Grillas.ElementAt(i).Value as DataTable).Rows.Count;
                    msg += (Grillas.ElementAt(i).Value as DataTable).TableName + " o un/a ";
                }
                // Removes the trailing " o un/a ", 8 characters long, and closes with a period.
                // "...un/a A o un/a B o un/a " becomes "...un/a A o un/a B.".
                msg = msg.Remove(msg.Length - 8, 8) + ".";

                if (Filas == 0)
                {
                    return msg;
                }
                return "";
            }
            return "La función de Validación de Grillas solo puede verificar la existencia de items en al menos 2 grillas como mínimo.";
        }

        /// <summary>
        /// Same as ValidarGrillas for plain values: fails only when every value is an empty string.
        /// Whitespace and "Elegir..." count as filled.
        /// </summary>
        public string ValidarElementos(Dictionary<string, object> Params)
        {
            if (Params.Count > 1)
            {
                string msg = "Debe completar con al menos un/a ";
                int totalVal = 0;
                for (int i = 0; i < Params.Count; i++)
                {
                    KeyValuePair<string, object> kvPair = Params.ElementAt(i);
                    if (kvPair.Value.ToString() != "")
                    {
                        totalVal++;
                    }

                    msg += Params.ElementAt(i).Key + " o un/a ";
                }
                msg = msg.Remove(msg.Length - 8, 8) + ".";

                if (totalVal == 0)
                {
                    return msg;
                }
                return "";
            }
            return "La función de Validación de Elementos solo puede verificar la existencia de valor en al menos 2 ítems como mínimo.";
        }

        /// <summary>
        /// Three entries: a flag read with bool.Parse, then two grids. bool.Parse throws
        /// FormatException for text other than true or false, and nothing here catches it. When the
        /// flag is true, at least one grid must have rows.
        /// </summary>
        public string ValidarPagoTerceros(Dictionary<string, object> Params)
        {
            if (Params.Count == 3)
            {
                bool terceros;
                DataTable TablaPersHum, TablaPersJur;


                KeyValuePair<string, object> controlTerceros = Params.ElementAt(0);
                terceros = bool.Parse(controlTerceros.Value.ToString());

                KeyValuePair<string, object> controlPersHum = Params.ElementAt(1);
                TablaPersHum = controlPersHum.Value as DataTable;

                TablaPersJur = Params.ElementAt(2).Value as DataTable;

                if (terceros == true)
                {
                    if (TablaPersHum.Rows.Count == 0 && TablaPersJur.Rows.Count == 0)
                    {
                        return "Debe completar con al menos un/a " + TablaPersHum.TableName + " o un/a " + TablaPersJur.TableName;
                    }
                    return "";
                }
                return "";
            }
            return "Error al ejecutar la función de Validación de pago en favor de Terceros. Los parámetros no son correctos.";
        }
        /// <summary>
        /// If the first grid has rows, the second must have rows too. An empty first grid passes
        /// whatever the second holds.
        /// </summary>
        public string ValidarPersonaFisicaJuridica(Dictionary<string, object> Personas)
        {
            if (Personas.Count == 2)
            {
                DataTable per_ord1, per_ord2;

                KeyValuePair<string, object> controlPersona = Personas.ElementAt(0);
                per_ord1 = controlPersona.Value as DataTable;

                per_ord2 = Personas.ElementAt(1).Value as DataTable;

                if (per_ord1.Rows.Count > 0)
                {
                    if (per_ord2.Rows.Count > 0)
                    {
                        return "";
                    }
                    return "Debe completar con al menos un/a " + per_ord2.TableName;
                }
                return "";
            }
            return "La función de Validación de Persona Física Jurídica solo puede verificar la existencia de 2 personas como máximo.";
        }


        /// <summary>
        /// One entry, whose key is also the column name. The rows' values must add up to exactly
        /// 100, and an empty grid passes.
        /// </summary>
        public string ValidarPorcentaje(Dictionary<string, object> Params)
        {
            if (Params.Count == 1)
            {
                KeyValuePair<string, object> controlPorcentajes = Params.ElementAt(0);
                string campoName = controlPorcentajes.Key;
                DataTable grilla = (DataTable)controlPorcentajes.Value;

                decimal sumatoria = new decimal(0);
                if (grilla.Rows.Count == 0)
                {
                    return "";
                }
                foreach (DataRow dr in grilla.Rows)
                {
                    // An empty cell counts as 0, so the total falls short of 100.
                    decimal porcentaje;
                    decimal.TryParse(dr[campoName].ToString(), out porcentaje);
                    sumatoria += porcentaje;
                }

                if (sumatoria == 100)
                {
                    return "";
                }

                return "El Campo " + campoName + " de los elementos de la tabla " + grilla.TableName + " deben sumar un valor de 100";
            }
            return "La función de Validación de Porcentajes solo puede validar una Tabla como máximo.";
        }
        public static bool ValidarEmail(string email)
        {
            string strRegex = @"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*";

            return ValidarExpresionRegular(email, strRegex);
        }
        /// <summary>
        /// Allows letters (including ñ, ü and accented vowels) and whitespace, but no digits. The
        /// value is trimmed and the pattern accepts an empty string, so a blank value passes. Any
        /// count other than one returns "".
        /// </summary>
        public static string ValidarCaracteresAlfanumericos(Dictionary<string, object> valor)
        {

            if (valor.Count == 1)
            {
                string expReg = "^[a-zA-ZñÑáéíóúüÁÉÍÓÚÜ\\s]*$";
                string controlName, controlValue;

                KeyValuePair<string, object> kVPaircontrol = valor.ElementAt(0);
                controlName = kVPaircontrol.Key.Trim();
                controlValue = valor.ElementAt(0).Value.ToString().Trim();
                if (ValidarExpresionRegular(controlValue, expReg))
                {
                    return "";
                }
                return "El campo " + FormatearLabel(controlName) + " no cumple con el formato necesario.";
            }
            return "";
        }
        /// <summary>
        /// Same as ValidarCaracteresAlfanumericos with digits allowed. Here a wrong count returns
        /// an error message instead of "".
        /// </summary>
        public static string ValidarAlfanumericos(Dictionary<string, object> valor)
        {
            if (valor.Count == 1)
            {
                string expReg = @"^[a-zA-ZñÑáéíóúüÁÉÍÓÚÜ0-9\s]*$";
                string controlName, controlValue;

                KeyValuePair<string, object> kVPaircontrol = valor.ElementAt(0);
                controlName = kVPaircontrol.Key.Trim();
                controlValue = valor.ElementAt(0).Value.ToString().Trim();
                if (ValidarExpresionRegular(controlValue, expReg))
                {
                    return "";
                }
                return "El campo " + FormatearLabel(controlName) + " posee caracteres inválidos.";
            }
            return "Error al ejecutar la función de ValidarAlfanumericos, cantidad de parámetros incorrectos.";
        }
        /// <summary>
        /// True when the pattern matches and deleting all its matches leaves an empty string,
        /// meaning matches cover the whole text. An empty input passes only if the pattern can
        /// match the empty string.
        /// </summary>
        public static bool ValidarExpresionRegular(string cadena, string expresionregular)
        {
            if (Regex.IsMatch(cadena, expresionregular))
            {
                if (Regex.Replace(cadena, expresionregular, String.Empty).Length == 0)
                {
                    return true;
                }
                return false;
            }
            return false;



        }

        /// <summary>
        /// Valida que la fecha de Titularidad de automotores no sea anterior a la fecha de Inscripción Inicial ni posterior a la fecha actual.
        /// Importante saber que en un mismo grupo, puede cargarse solo una fecha por cada tipo de persona.
        /// </summary>
        /// <param name="parametros">(string) Fecha de inscripcion inicial, (DataTable) tabla con las fechas de titularidad</param>
        /// <returns></returns>
        public string ValidarFecha_Incripcion_Titularidad_Adquisicion_Automotores_PersonaFisica(Dictionary<string, object> parametros)
        {
            // Only the first row of the table is examined, because every path inside the loop
            // returns. The inscription date must parse. The holder date must parse, not be after
            // now, and be on or after the inscription date. An empty table, or a count other than
            // two, returns "".
            if (parametros.Count == 2)
            {
                var dt = parametros.ElementAt(1).Value as DataTable;

                string inscInicial = "Fecha_de_inscripci93n_inicial";
                string colTitularidad = "Fecha_de_titularidad88Persona_Fisica";

                foreach (DataRow row in dt.Rows)
                {
                    KeyValuePair<string, object> inscrip = parametros.ElementAt(0);

                    //Validar Fecha de Inicial
                    DateTime fechaInic, fechaTitular;
                    if (!DateTime.TryParse(inscrip.Value.ToString(), out fechaInic))
                    {
                        return "La Fecha del campo " + inscInicial + " no es válida.";
                    }

                    //Validar Fecha de Titularidad

                    if (!DateTime.TryParse(row[colTitularidad].ToString(), out fechaTitular))
                    {
                        return "La Fecha del campo " + colTitularidad + " de " + dt.TableName + " no es válida.";
                    }
                    if (fechaTitular > DateTime.Now)
                    {
                        return "La Fecha del campo " + colTitularidad + " de " + dt.TableName + " no puede ser posterior a la fecha actual.";
                    }
                    return fechaInic <= fechaTitular ? "" : "La Fecha del campo " + colTitularidad + " de " + dt.TableName + " no puede ser inferior a la fecha del campo " + inscInicial + ".";
                }
                return "";
            }
            return "";
        }

        /// <summary>
        /// Valida que la fecha de Titularidad de automotores no sea anterior a la fecha de Inscripción Inicial ni posterior a la fecha actual.
        /// Importante saber que en un mismo grupo, puede cargarse solo una fecha por cada tipo de persona.
        /// </summary>
        /// <param name="parametros">(string) Fecha de inscripcion inicial, (DataTable) tabla con las fechas de titularidad</param>
        /// <returns></returns>
        public string ValidarFecha_Incripcion_Titularidad_Adquisicion_Automotores_PersonaJuridica(Dictionary<string, object> parametros)
        {
            // Same as the PersonaFisica version, but reads the column
            // Fecha_de_titularidad88Persona_Jur92dica.
            if (parametros.Count == 2)
            {
                var dt = parametros.ElementAt(1).Value as DataTable;

                string inscInicial = "Fecha_de_inscripci93n_inicial";
                string colTitularidad = "Fecha_de_titularidad88Persona_Jur92dica";

                foreach (DataRow row in dt.Rows)
                {
                    KeyValuePair<string, object> inscrip = parametros.ElementAt(0);
                    //Validar Fecha de Inicial
                    DateTime fechaInic, fechaTitular;
                    if (!DateTime.TryParse(inscrip.Value.ToString(), out fechaInic))
                    {
                        return "La Fecha del campo " + inscInicial + " no es válida.";
                    }

                    //Validar Fecha de Titularidad

                    if (!DateTime.TryParse(row[colTitularidad].ToString(), out fechaTitular))
                    {
                        return "La Fecha del campo " + colTitularidad + " de " + dt.TableName + " no es válida.";
                    }
                    if (fechaTitular > DateTime.Now)
                    {
                        return "La Fecha del campo " + colTitularidad + " de " + dt.TableName + " no puede ser posterior a la fecha actual.";
                    }
                    return fechaInic <= fechaTitular ? "" : "La Fecha del campo " + colTitularidad + " de " + dt.TableName + " no puede ser inferior a la fecha del campo " + inscInicial + ".";
                }
                return "";
            }
            return "";

        }


        /// <summary>
        /// Finds a column whose name contains "Porcentaje" (case-sensitive); if several do, the
        /// last one wins. Non-empty cells are summed with decimal.Parse, which throws on
        /// non-numeric text, and the sum may not exceed 100. An empty grid passes.
        /// </summary>
        public string ValidarPorcentajeTablaColumna(Dictionary<string, object> Params)
        {
            if (Params.Count == 1)
            {
                KeyValuePair<string, object> controlPorcentajes = Params.ElementAt(0);
                DataTable grilla = (DataTable)controlPorcentajes.Value;
                string colName = string.Empty;

                foreach (DataColumn dc in grilla.Columns)
                {
                    if (dc.ColumnName.Contains("Porcentaje"))
                    {
                        colName = dc.ColumnName;
                    }
                }

                if (string.IsNullOrEmpty(colName))
                {
                    return "La función de Validación de porcentajes solo puede validar una tabla que tenga una sola columna con la palabra 'Porcentaje'.";
                }

                decimal sumatoria = new decimal(0);
                if (grilla.Rows.Count == 0)
                {
                    return "";
                }
                foreach (DataRow dr in grilla.Rows)
                {
                    if (!string.IsNullOrEmpty(dr[colName].ToString()))
                        sumatoria += decimal.Parse(dr[colName].ToString());
                }

                if (sumatoria > 100)
                {
                    return "El Campo " + colName + " de los elementos de la tabla " + grilla.TableName + " deben sumar un valor como máximo de 100.";
                }
                return "";
            }
            return "La función de Validación de Porcentajes solo puede validar una Tabla como máximo.";
        }

        /// <summary>
        /// Takes two tables. The parent's first column holds a CUIT, and the condition table must
        /// have a column named after the parent table plus "_Vinculada". A parent with no rows, or
        /// a count other than two, returns "".
        /// </summary>
        public string ValidacionesPersonasRelacionadas(Dictionary<string, object> Personas)
        {
            if (Personas.Count == 2)
            {
                DataTable tablaPadre, tablaCondicion;

                var keyFirstTable = Personas.ElementAt(0);
                tablaPadre = keyFirstTable.Value as DataTable;

                var secondTable = Personas.ElementAt(1);
                tablaCondicion = secondTable.Value as DataTable;

                if (tablaPadre.Columns.Count == 0)
                {
                    return "La primer tabla " + tablaPadre.TableName + " no contiene columnas. ";
                }

                string campoAVerificar = tablaPadre.TableName + "_Vinculada";
                string campoTablaCondicion = tablaPadre.Columns[0].ColumnName;

                if (tablaPadre.Rows.Count >= 1)
                {
                    //Inicializando retorno
                    string Retorno = string.Empty;

                    //Llamado a las validaciones
                    Retorno += ValidacionesPersonasRelacionadasExistencia(tablaPadre, tablaCondicion, campoAVerificar, campoTablaCondicion);

                    return Retorno;
                }
            }
            return "";
        }
        /// <summary>
        /// For every parent row, the CUIT text must equal the part before the first space of the
        /// linked column in some condition row. Example: "X1" matches "X1 (Nombre)". Unmatched
        /// CUITs are collected. An empty CUIT cell, or a missing linked column, returns the "mal
        /// cargado" message at once.
        /// </summary>
        private string ValidacionesPersonasRelacionadasExistencia(DataTable tabla, DataTable tablaCondicion, string nombreCampo, string nombreCampoTablaCondicionCUIT)
        {

            try
            {
                string msg = string.Empty;
                foreach (DataRow drTbl in tabla.Rows)
                {
                    if (drTbl[nombreCampoTablaCondicionCUIT].ToString().Trim() != "")
                    {
                        try
                        {
                            string valor = drTbl[nombreCampoTablaCondicionCUIT].ToString();

                            string existe = "NO";

                            foreach (DataRow drTbl2 in tablaCondicion.Rows)
                            {
                                string val2 = drTbl2[nombreCampo].ToString().Split(' ')[0];

                                if (val2 == valor)
                                {
                                    existe = "SI";
                                }
                            }

                            if (existe == "NO")
                            {
                                msg += "El CUIT:" + valor + " de la tabla " + tabla.TableName + " no esta relacionado con la tabla " + tablaCondicion.TableName + ". ";
                            }
                        }
                        catch
                        {
                            return "El campo " + nombreCampo + " de la tabla " + tabla.TableName + " esta mal cargado.";
                        }
                    }
                    else
                    {
                        return "El campo " + nombreCampo + " de la tabla " + tabla.TableName + " esta mal cargado.";
                    }
                }
                return msg;
            }
            catch
            {
                return "Error en la validación de la tabla " + tabla.TableName;
            }
        }


        /// <summary>
        /// Valida que un tipo de sujeto [Operador] u [Operador/Titular] no sea [Persona Jurídica].
        /// </summary>
        /// <param name="Personas">(String) Tipo de sujeto, (String) Tipo de persona</param>
        /// <returns></returns>
        public string Validar_RTE_RelacionConLosFondos(Dictionary<string, object> Personas)
        {
            // Two entries, subject type and person type. "Operador" or "Operador/Titular" combined
            // with "Persona Jurídica" fails; the comparisons are exact and case-sensitive. Values
            // that are not strings become null through the as-cast and never match.
            if (Personas.Count == 2)
            {
                string campoControl;
                string TipoDeSujeto_Ventas;
                string TipoDeSujeto_Compras;

                KeyValuePair<string, object> kVPairControl = Personas.ElementAt(0);
                campoControl = kVPairControl.Key;

                KeyValuePair<string, object> kVPairControlValue = Personas.ElementAt(0);
                TipoDeSujeto_Ventas = kVPairControlValue.Value as string;

                KeyValuePair<string, object> kVPairCompras = Personas.ElementAt(1);
                string campoCompras = kVPairCompras.Key;

                TipoDeSujeto_Compras = Personas.ElementAt(1).Value as string;

                if (TipoDeSujeto_Ventas == "Operador" || TipoDeSujeto_Ventas == "Operador/Titular")
                {
                    if (TipoDeSujeto_Compras == "Persona Jurídica")
                    {
                        return "El [" + TipoDeSujeto_Ventas + "] no puede ser [" + TipoDeSujeto_Compras + "]";
                    }

                }
            }
            return "";
        }
        /// <summary>
        /// Se valida, que si se elije "si" en el campo como resultado de vincular a un sujeto a la transacción, el valor del otro campo, vinculación con el operador/cliente, debe ser "Operador/Cliente".
        /// </summary>
        /// <param name="valor"></param>
        /// <returns></returns>
        public string ValidarSujetoVinculadoALaTransaccionEnOperacionesDeCambioRTE(Dictionary<string, object> valor)
        {
            // Four entries: a yes/no answer, the link with the operator or client, a person type
            // and a further field. Up to three messages can build up. Answer "si" requires the
            // link "Operador/Cliente", and any other answer forbids it. A legal-person type
            // forbids any link containing "operador". The fourth field is required unless the type
            // is a foreign human one. Example: "NO", "Operador/Cliente", "Persona Jurídica", ""
            // gives all three messages.
            string msg = string.Empty;
            if (valor.Count == 4)
            {
                string campo1 = valor.ElementAt(0).Value.ToString().Trim();
                string campo2 = valor.ElementAt(1).Value.ToString().Trim();
                string campo3 = valor.ElementAt(2).Value.ToString().Trim();
                string campo4 = valor.ElementAt(3).Value.ToString().Trim();

                if (campo1.ToLower() == "si")
                {
                    if (campo2.ToLower() != ("Operador/Cliente".ToLower()))
                    {
                        msg += "Al seleccionar la opción SI en el campo [" + FormatearLabel(valor.ElementAt(0).Key) + "] el único valor posible en el campo [" + FormatearLabel(valor.ElementAt(1).Key) + "] es [Operador/Cliente]. ";
                    }
                }
                else
                {
                    if (campo2.ToLower() == ("Operador/Cliente".ToLower()))
                    {
                        msg += "Al seleccionar la opción NO en el campo [" + FormatearLabel(valor.ElementAt(0).Key) + "] los únicos valores posibles en el campo [" + FormatearLabel(valor.ElementAt(1).Key) + "] son [Operador] o [Cliente]. ";
                    }
                }

                if (campo3.ToLower().Contains("jurídica"))
                {
                    if (campo2.ToLower().Contains("operador"))
                    {
                        msg += "Al seleccionar la opción [" + campo3 + "] en el campo [" + FormatearLabel(valor.ElementAt(2).Key) + "] no puede ingresar el valor [" + campo2 + "] en el campo [" + FormatearLabel(valor.ElementAt(1).Key) + "]. ";
                    }
                }

                if (!campo3.ToLower().Contains("persona física extranjera".ToLower()) && !campo3.ToLower().Contains("persona humana extranjera".ToLower()))
                {
                    if (campo4 == "")
                    {
                        msg += "El campo " + FormatearLabel(valor.ElementAt(3).Key) + " es obligatorio. ";
                    }
                }
            }
            return msg;
        }
        /// <summary>
        /// Two entries, code type and code, and both must be filled for any check. For "ISIN", the
        /// code must be two capital letters, nine capital letters or digits, then one digit.
        /// "SEDOL" and "CUSIP" are checked for length 7 and 9 only. Other types follow the
        /// alphanumeric, no-leading-zero rule of ValidarDOC. Type names are compared exactly.
        /// </summary>
        public string ValidarCodigoVN(Dictionary<string, object> valor)
        {
            string result = "";
            if (valor.Count == 2)
            {
                KeyValuePair<string, object> controlDocTipo = valor.ElementAt(0);
                string docTipoControl = FormatearLabel(controlDocTipo.Key);
                string docTipoVal = controlDocTipo.Value.ToString();

                KeyValuePair<string, object> controlDocVal = valor.ElementAt(1);
                string docValControl = FormatearLabel(controlDocVal.Key);
                string docValVal = controlDocVal.Value.ToString();
                
                if (docTipoVal != "" && docValVal != "")
                {
                    switch (docTipoVal)
                    {
                        case "ISIN":
                            if (!Regex.IsMatch(docValVal, @"^\b([A-Z]{2})((?![A-Z]{9}\b)[A-Z0-9]{9})([0-9])\b$"))
                            {
                                result = "El valor del campo " + docValControl + " no es un código identificatorio del VN de tipo " + docTipoVal;
                            }
                            break;
                        case "SEDOL":
                            if (docValVal.Length != 7)
                            {
                                result = "El valor del campo " + docValControl + " no es un nro de " + docTipoVal + " válido";
                            }
                            break;
                        case "CUSIP":
                            if (docValVal.Length != 9)
                            {
                                result = "El valor del campo " + docValControl + " no es un nro de " + docTipoVal + " válido";
                            }
                            break;
                        default:
                            if (!Regex.IsMatch(docValVal, "^[a-zA-Z0-9]+$"))
                            {
                                result = "El valor del campo " + docValControl + " contiene caracteres inválidos";
                            }
                            else if (!docValVal.TrimStart('0').Equals(docValVal))
                            {
                                result = "El campo " + docValControl + " no posee un valor de " + docTipoVal + " válido. Si el valor ingresado comienza con ceros a la izquierda quitarlos.";
                            }
                            break;
                    }
                }
                return result;
            }
            return "Error al ejecutar la función de Validación del Código del VN";
        }
        /// <summary>
        /// Se valida que si en "Tipo de cliente" se selecciona "Persona Humana" o alguna de similares, el sector_emisor_capitales no debe ser ninguna de FCI,Fideicomiso,Organismo Público, ya que son para Sectores emisores jurídicas.
        /// </summary>
        /// <param name="valores"></param>
        /// <returns></returns>
        public string ValidarTipoClienteSectorCapitales(Dictionary<string, object> valores)
        {
            // The first value may not be FCI, Fideicomiso or Organismo Público (exact text) when
            // the lowercased second value contains "humana", "física" or "extranjera". The check
            // is skipped when the second entry's key is blank. Any count other than two returns
            // "".
            string retorno = "";
            if (valores.Count == 2)
            {
                KeyValuePair<string, object> controlTipoSujeto = valores.ElementAt(0);
                string sujetoControl = FormatearLabel(controlTipoSujeto.Key);
                string tpValor = controlTipoSujeto.Value.ToString();

                KeyValuePair<string, object> controlSectorEmisorCapitales = valores.ElementAt(1);
                string tsControl = FormatearLabel(controlSectorEmisorCapitales.Key);
                string tsValor = valores.ElementAt(1).Value.ToString().ToLower();

                if (tsControl.Trim() == string.Empty)
                {
                    retorno = "";
                }
                else
                {
                    if (tsValor.Contains("humana") || tsValor.Contains("física") || tsValor.Contains("extranjera"))
                    {
                        switch (tpValor)
                        {
                            case "FCI":
                            case "Fideicomiso":
                            case "Organismo Público":
                                retorno = string.Format("El elemento <{0}> con valor [{1}] no es válido para [{2}]", sujetoControl, tpValor, tsValor);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            return retorno;
        }

        /// <summary>
        /// Se valida que si en Tipo de cliente se selecciona Persona Humana o similares, el Sujeto Vinculado no debe ser Sociedad gerente, y si es Persona Jurídica no debe ser Apoderado, Tutor, Curador, Representante o Garante
        /// </summary>
        /// <param name="valores"></param>
        /// <returns></returns>
        public string ValidarSujetosVinculadosSectorCapitales(Dictionary<string, object> valores)
        {
            // Checks the first value, matched exactly, against the lowercased second value. For a
            // human type, "Sociedad gerente" fails. For a legal type, Apoderado, Tutor, Curador,
            // Representante and Garante fail. A blank second key, or a count other than two,
            // returns "".
            string retorno = "";
            if (valores.Count == 2)
            {
                KeyValuePair<string, object> controlTipoSujeto = valores.ElementAt(0);
                string sujetoControl = FormatearLabel(controlTipoSujeto.Key);
                string tsValor = controlTipoSujeto.Value.ToString();

                KeyValuePair<string, object> TipoSujetoAPersona = valores.ElementAt(1);
                string tsControl = FormatearLabel(TipoSujetoAPersona.Key);
                string tpValor = valores.ElementAt(1).Value.ToString().ToLower();

                if (tsControl.Trim() == string.Empty)
                {
                    retorno = "";
                }
                else
                {
                    if (tpValor.Contains("humana") || tpValor.Contains("física"))
                    {
                        switch (tsValor)
                        {
                            case "Sociedad gerente":
                                retorno = string.Format("El elemento <{0}> con valor [{1}] no es válido para [{2}]", sujetoControl, tsValor, tpValor);
                                break;
                            default:
                                break;
                        }
                    }
                    else if (tpValor.Contains("jurídica"))
                    {
                        switch (tsValor)
                        {
                            case "Apoderado":
                            case "Tutor":
                            case "Curador":
                            case "Representante":
                            case "Garante":
                                retorno = string.Format("El elemento <{0}> con valor [{1}] no es válido para [{2}]", sujetoControl, tsValor, tpValor);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            return retorno;
        }




        /// <summary>
        /// Devuelve el mensaje de validación correspondiente.
        /// </summary>
        /// <param name="param">Diccionario que contiene el nombre del campo y su valor correspondiente</param>
        /// <returns></returns>
        public string ValidarObligatoriedadCuit(Dictionary<string, object> param)
        {
            // Takes two or three entries. The first value is required unless the client type
            // (entry 1) contains "física extranjera" or "humana extranjera", or entry 2 contains
            // "fci". Empty here means null or "" only, so placeholders count as filled.
            if (param.Count == 2 || param.Count == 3)
            {
                string value = param.ElementAt(0).Value.ToString();
                string label = param.ElementAt(0).Key;
                string tipoCliente = param.ElementAt(1).Value.ToString();
                if (tipoCliente.ToLower().Contains("física extranjera")
                    || tipoCliente.ToLower().Contains("humana extranjera"))
                {
                    return "";
                }
                if (param.Count == 3)
                {
                    string habitual = param.ElementAt(2).Value.ToString();
                    if (habitual.ToLower().Contains("fci"))
                    {
                        return "";
                    }
                }
                if (string.IsNullOrEmpty(value))
                {
                    return string.Format("El campo <{0}> es requerido", FormatearLabel(label));
                }
            }
            else
            {
                return "La función de ValidarObligatoriedadCuit solo puede verificar la existencia de 2 parámetros como máximo.";
            }
            return "";
        }


        /// <summary>
        /// Devuelve el mensaje de validación correspondiente.
        /// </summary>
        /// <param name="param">Diccionario que contiene el nombre del campo y su valor correspondiente</param>
        /// <returns></returns>
        public string ValidarObligatoriedadCuit2(Dictionary<string, object> param)
        {
            // Same as ValidarObligatoriedadCuit, except that any type containing "extranjera" is
            // exempt, foreign legal types included.
            if (param.Count == 2 || param.Count == 3)
            {
                string value = param.ElementAt(0).Value.ToString();
                string label = param.ElementAt(0).Key;
                string tipoCliente = param.ElementAt(1).Value.ToString();
                if (tipoCliente.ToLower().Contains("extranjera"))
                {
                    return "";
                }
                if (param.Count == 3)
                {
                    string habitual = param.ElementAt(2).Value.ToString();
                    if (habitual.ToLower().Contains("fci"))
                    {
                        return "";
                    }
                }
                if (string.IsNullOrEmpty(value))
                {
                    return string.Format("El campo <{0}> es requerido", FormatearLabel(label));
                }
            }
            else
            {
                return "La función de ValidarObligatoriedadCuit2 solo puede verificar la existencia de 2 parámetros como máximo.";
            }
            return "";
        }

        /// <summary>
        /// El número de documento es obligatorio, salvo que el tipo de documento informado no sea Documento Nacional de Identidad, Libreta de Enrolamiento ó Libreta Cívica
        /// y, si se informa el riesgo del cliente, éste sea bajo.
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string ValidarObligatoriedadSegunDoc(Dictionary<string, object> param)
        {
            // Two or three entries: number, type and an optional risk. The number may be skipped
            // only when the type is filled and is not one of the three national types and, if a
            // risk is given, that risk is "bajo". Traces: "Pasaporte" with no risk is skipped;
            // "Pasaporte" with risk "Alto" is required; "Libreta Cívica" is required; an empty
            // type is required.
            if (param.Count > 1 && param.Count < 4)
            {
                var docNro = param.ElementAt(0);
                var docTipo = param.ElementAt(1);
                bool omitirVal = false;
                string[] aDocArg = { "Documento Nacional de Identidad", "Libreta de Enrolamiento", "Libreta Cívica" };
                if (!IsEmptyValue(docTipo.Value.ToString()))
                {
                    if (!aDocArg.Contains(docTipo.Value.ToString()))
                    {
                        omitirVal = true;
                    }
                    if (omitirVal && param.Count > 2)
                    {
                        var riesgoCliente = param.ElementAt(2);
                        if (!riesgoCliente.Value.ToString().ToLower().Equals("bajo"))
                        {
                            omitirVal = false;
                        }
                    }
                }
                string label = FormatearLabel(docNro.Key);
                if (!omitirVal && IsEmptyValue(docNro.Value.ToString()))
                {
                    return string.Format("El campo <{0}> es requerido", label);
                }
                return "";
            }
            return "La función de ValidarObligatoriedadSegunDoc solo puede verificar la existencia de 2 parámetros como mínimo.";
        }

        /// <summary>
        /// Devuelve el mensaje de validación correspondiente.
        /// </summary>
        /// <param name="param">Diccionario que contiene el nombre del campo y su valor correspondiente</param>
        /// <returns></returns>
        public string ValidarObligatoriedadSegunVinculo(Dictionary<string, object> param)
        {
            // The field is exempt when the link (entry 1) is one of the four listed compositions.
            // With a third entry, it is also exempt when that document type is not one of the
            // three national ones. Matching is exact, so a blank document type is missing from the
            // list and exempts the field as well.
            if (param.Count > 1 && param.Count < 4)
            {
                var campoAValidar = param.ElementAt(0);
                bool puedeOmitirValidacion = false;
                var parametroCampo = param.ElementAt(1);
                string[] aComposiciones = { "Sociedad gerente", "Fiduciario", "Administrador del fideicomiso", "Participante en la constitución y organización del FCI/Fideicomiso" };
                if (aComposiciones.Contains(parametroCampo.Value.ToString()))
                {
                    puedeOmitirValidacion = true;
                }
                if (!puedeOmitirValidacion && param.Count == 3)
                {
                    var parametroCampo2 = param.ElementAt(2);
                    string[] omisiblesCuit = { "Documento Nacional de Identidad", "Libreta de Enrolamiento", "Libreta Cívica" };
                    if (!omisiblesCuit.Contains(parametroCampo2.Value.ToString()))
                    {
                        puedeOmitirValidacion = true;
                    }
                }
                if (!puedeOmitirValidacion && IsEmptyValue(campoAValidar.Value.ToString()))
                {
                    return string.Format("El campo <{0}> es requerido", FormatearLabel(campoAValidar.Key));
                }
            }
            else
            {
                return "La función de ValidarObligatoriedadSegunVinculo solo puede verificar la existencia de 2 parámetros como mínimo.";
            }
            return "";
        }

        /// <summary>
        /// Se omite la obligatoriedad del campo si el tipo de cliente es FCI, Fidecomiso u Organismo público.
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string ValidarObligatoriedadSegunTipoCliente(Dictionary<string, object> param)
        {
            // Exempts client types fci, fideicomiso and organismo público (exact after
            // lowercasing). Otherwise the value is required, except that an empty third entry
            // switches the requirement off.
            if (param.Count == 2 || param.Count == 3)
            {
                string value = param.ElementAt(0).Value.ToString();
                string label = param.ElementAt(0).Key;
                string tipoCliente = param.ElementAt(1).Value.ToString();
                bool validar = true;
                if (param.Count > 2)
                {
                    string categoriaCliente = param.ElementAt(2).Value.ToString();
                    validar = !string.IsNullOrEmpty(categoriaCliente);
                }
                string[] aCategorias = new string[] { "fci", "fideicomiso", "organismo público" };
                if (aCategorias.Contains(tipoCliente.ToLower()))
                {
                    return "";
                }
                if (validar && string.IsNullOrEmpty(value))
                {
                    return string.Format("El campo <{0}> es requerido", FormatearLabel(label));
                }
            }
            else
            {
                return "La función de ValidarObligatoriedadSegunTipoCliente posee una cantidad de parámetros incorrecta.";
            }
            return "";
        }

        /// <summary>
        /// Devuelve el mensaje de validación correspondiente.
        /// </summary>
        /// <param name="param">Diccionario que contiene el nombre del campo y su valor correspondiente</param>
        /// <returns></returns>
        public string ValidarDecimalPositivo(Dictionary<string, object> param)
        {
            // Takes exactly one entry. Commas become the invariant decimal point, and the text is
            // parsed in the invariant culture. The result must be above zero with at most two
            // decimals. Examples: "12,5" becomes 12.5 and passes; "0" must be above zero; "1,234"
            // becomes 1.234 and has too many decimals. "1.234,56" becomes "1.234.56" and fails to
            // parse.
            if (param.Count != 1)
            {
                return string.Format("La función de ValidarDecimalPositivo posee una cantidad de parámetros incorrecta ({0}).", param.Count);
            }
            var valor = param.ElementAt(0);
            string value = valor.Value.ToString();
            string label = param.ElementAt(0).Key;
            //transforma el valor separado por comas a punto para la validación.
            value = value.Replace(",", CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
            decimal valorFinal = new decimal(0);
            if (!decimal.TryParse(value, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out valorFinal))
            {
                return string.Format("El elemento <{0}> con valor [{1}] no posee formato de número decimal.", FormatearLabel(label), value);
            }
            else
            {
                if (valorFinal <= 0)
                {
                    return string.Format("El elemento <{0}> con valor [{1}] debe ser mayor a cero. ", FormatearLabel(label), value);
                }
                else if (valorFinal != Math.Round(valorFinal, 2))
                {
                    // Rounding to two places changes the value only when a third decimal is
                    // non-zero, so "2.50" and "2.5" both pass.
                    return string.Format("El elemento <{0}> con valor [{1}] posee más de 2 decimales.", FormatearLabel(label), value);
                }
            }

            return "";
        }

        /// <summary>
        /// Two entries, start then end, and both must be filled for any check. An end equal to the
        /// start passes, unlike in ValidarFechasExclusiva.
        /// </summary>
        public string ValidarFechas(Dictionary<string, object> Fechas)
        {
            if (Fechas.Count == 2)
            {
                var startDate = Fechas.ElementAt(0);
                var endDate = Fechas.ElementAt(1);

                if (startDate.Value.ToString() != "" && endDate.Value.ToString() != "")
                {
                    DateTime FechaInic;
                    bool isDate = DateTime.TryParse(startDate.Value.ToString(), out FechaInic);
                    if (!isDate)
                    {
                        return "La Fecha del campo " + FormatearLabel(startDate.Key) + " no es válida.";
                    }
                    DateTime FechaFin;
                    isDate = DateTime.TryParse(endDate.Value.ToString(), out FechaFin);
                    if (!isDate)
                    {
                        return "La Fecha del campo " + FormatearLabel(endDate.Key) + " no es válida.";
                    }

                    if (FechaInic <= FechaFin)
                    {
                        return "";
                    }
                    else
                    {
                        return "La Fecha del campo " + FormatearLabel(endDate.Key) + " no puede ser inferior a la fecha del campo " + FormatearLabel(startDate.Key) + ".";
                    }
                }
                return "";
            }
            return "La función de Validación de Fechas solo puede procesar dos fechas a la vez.";
        }


        /// <summary>
        /// Strict version, used by ValidarFechasTbl: the end must be later than the start, so equal
        /// dates fail with the "inferior" message.
        /// </summary>
        public string ValidarFechasExclusiva(Dictionary<string, object> Fechas)
        {
            if (Fechas.Count == 2)
            {
                var startDate = Fechas.ElementAt(0);
                var endDate = Fechas.ElementAt(1);

                if (startDate.Value.ToString() != "" && endDate.Value.ToString() != "")
                {
                    DateTime FechaInic;
                    bool isDate = DateTime.TryParse(startDate.Value.ToString(), out FechaInic);
                    if (!isDate)
                    {
                        return "La Fecha del campo " + FormatearLabel(startDate.Key) + " no es válida.";
                    }
                    DateTime FechaFin;
                    isDate = DateTime.TryParse(endDate.Value.ToString(), out FechaFin);
                    if (!isDate)
                    {
                        return "La Fecha del campo " + FormatearLabel(endDate.Key) + " no es válida.";
                    }

                    if (FechaInic < FechaFin)
                    {
                        return "";
                    }
                    else
                    {
                        return "La Fecha del campo " + FormatearLabel(endDate.Key) + " no puede ser inferior a la fecha del campo " + FormatearLabel(startDate.Key) + ".";
                    }
                }
                return "";
            }
            return "La función de Validación de Fechas solo puede procesar dos fechas a la vez.";
        }

        /// <summary>
        /// Exactly one of the given grids must have rows. Two or more filled grids fail, listing
        /// those grids; no filled grid fails, listing all keys. The message shows keys, not table
        /// names.
        /// </summary>
        public string ValidarExclusionGrillas(Dictionary<string, object> param)
        {
            List<string> dtCargadas = new List<string>();
            foreach (var kVp in param)
            {
                var tabla = kVp.Value as DataTable;
                if (tabla.Rows.Count > 0)
                {
                    dtCargadas.Add(kVp.Key);
                }
            }

            if (dtCargadas.Count > 1)
            {
                return string.Format("No se puede cargar simultáneamente los elementos: {0}",
                    string.Join(",", dtCargadas.Select(x => string.Format("<{0}>", FormatearLabel(x))).ToArray()));
            }
            else if (dtCargadas.Count == 0)
            {
                return string.Format("Debe cargar una de las siguientes secciones: {0}",
                    string.Join(",", param.Select(x => string.Format("<{0}>", FormatearLabel(x.Key))).ToArray()));
            }
            return string.Empty;
        }

        /// <summary>
        /// Two entries, plate and vehicle type. The exact text "EN TRÁMITE" passes for any type.
        /// Otherwise the plate must fit a pattern for its type group, so an unlisted type always
        /// fails.
        /// </summary>
        public string ValidarDominioVehiculo(Dictionary<string, object> param)
        {
            if (param.Count == 2)
            {
                var domainToValidate = param.ElementAt(0).Value.ToString();
                var keyDomainToValidate = param.ElementAt(0).Key;
                var aTypeVehicle = param.ElementAt(1).Value.ToString().ToLower();

                if ("EN TRÁMITE" == domainToValidate || IsDomainVehicle(aTypeVehicle, domainToValidate) || IsDomainMotovehicle(aTypeVehicle, domainToValidate)
                    || IsDomainMachine(aTypeVehicle, domainToValidate))
                {
                    return string.Empty;
                }

                string msg = string.Format("El elemento <{0}> con valor [{1}] no es válido para <{2}> = [{3}]",
                    FormatearLabel(keyDomainToValidate), domainToValidate, FormatearLabel(param.ElementAt(1).Key), param.ElementAt(1).Value.ToString());
                return msg;
            }
            return "La función de ValidarDominioVehiculo posee una cantidad de parámetros incorrecta.";
        }

        /// <summary>
        /// For the car-like types, a plate passes in one of three forms. Three letters and three
        /// digits, e.g. "ABC123". Two letters, three digits and two letters, e.g. "AB123CD". One
        /// letter, three digits and three letters, where the first letter must be in
        /// areaRadicacion: "M123ABC" passes, "B123ABC" fails. Letters match in any case.
        /// </summary>
        private bool IsDomainVehicle(string aTypeVehicle, string aDomain)
        {
            string[] aVDomainAllowed = { "automotor", "pick up/utilitario", "camión", "ómnibus", "micrómnibus" };

            // variable donde está referenciado el area de radicación
            string[] areaRadicacion = { "a", "c", "d", "i", "m" };

            if (aVDomainAllowed.Contains(aTypeVehicle))
            {
                if (!Regex.IsMatch(aDomain, @"^\b([A-Za-z]{3})([0-9]{3})\b$") && !Regex.IsMatch(aDomain, @"^\b([A-Za-z]{2})([0-9]{3})([A-Za-z]{2})\b$"))
                {
                    if (Regex.IsMatch(aDomain, @"^\b([A-Za-z]{1})([0-9]{3})([A-Za-z]{3})\b$"))
                    {
                        return areaRadicacion.Contains(aDomain[0].ToString().ToLower());
                    }
                    return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Motor vehicles accept three digits then three letters, or one letter, three digits and
        /// three letters with any first letter.
        /// </summary>
        private bool IsDomainMotovehicle(string aTypeVehicle, string aDomain)
        {
            return (aTypeVehicle == "motovehículo") &&
                (Regex.IsMatch(aDomain, @"^\b([0-9]{3})([A-Za-z]{3})\b$")
                || Regex.IsMatch(aDomain, @"^\b([A-Za-z]{1})([0-9]{3})([A-Za-z]{3})\b$"));
        }
        /// <summary>
        /// Machinery plates are three letters then two digits, e.g. "ABC12".
        /// </summary>
        private bool IsDomainMachine(string aTypeVehicle, string aDomain)
        {
            return (aTypeVehicle == "maquinaria" && Regex.IsMatch(aDomain, @"^\b([A-Za-z]{3})([0-9]{2})\b$"));
        }

        /// <summary>
        /// The field is required only when it is null or "" and the grid in entry 1 has no rows. A
        /// filled field returns at once.
        /// </summary>
        public string ValidarObligatoriedadSegunGrilla(Dictionary<string, object> param)
        {
            if (param.Count != 2)
            {
                return "La función de ValidarObligatoriedadSegunGrilla posee una cantidad de parámetros incorrecta.";
            }
            string msg = string.Empty;
            string value = param.ElementAt(0).Value.ToString();
            if (!string.IsNullOrEmpty(value))
            {
                return msg;
            }
            string label = param.ElementAt(0).Key;
            DataTable grilla = param.ElementAt(1).Value as DataTable;
            if (grilla.Rows.Count == 0)
            {
                msg += string.Format("El elemento <{0}> es requerido", FormatearLabel(label));
            }
            return msg;
        }

        /// <summary>
        /// Indica si un elemento está vacío. Los valores "elegir..." y "+" se consideran vacíos. Retorna true en caso de que esté vacío.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool IsEmptyValue(string value)
        {
            // The placeholder test is a substring test, so any text containing "elegir..." in any
            // case counts as empty.
            return string.IsNullOrEmpty(value) || value.ToLower().Contains("elegir...") || value.Equals("+");
        }

        /// <summary>
        /// Valida los caracteres ingresados, ademas de validar letras y números
        /// le agrega el punto permitiendo validar nombre de compañias 
        /// </summary>
        /// <param name="valor"></param>
        /// <returns></returns>
        public static string ValidarCaracteres(Dictionary<string, object> valor)
        {
            // The result starts as the wrong-count message and is cleared only when there is
            // exactly one entry. A blank value passes. In the character class, ",-/" is a range
            // from comma to slash, so comma, hyphen, period and slash are all allowed, along with
            // "&", letters, digits and whitespace. A value of digits only, such as "123", fails
            // because long.TryParse accepts it; "12-3" passes.
            string valorRetorno = "La función de Validación de caracteres debe recibir solo un parámetro";
            if (valor.Count == 1)
            {
                valorRetorno = string.Empty;
                string expReg = @"^[a-zA-ZñÑáéíóúüÁÉÍÓÚÜ&.,-/0-9\s]*$";
                string controlName, controlValue;

                KeyValuePair<string, object> kVPaircontrol = valor.ElementAt(0);
                controlName = kVPaircontrol.Key.Trim();
                controlValue = valor.ElementAt(0).Value.ToString().Trim();

                if (string.IsNullOrEmpty(controlValue))
                {
                    return string.Empty;
                }

                var cumpleExpReg = ValidarExpresionRegular(controlValue, expReg);
                if (!cumpleExpReg)
                {
                    return "El campo " + FormatearLabel(controlName) + " no cumple con el formato necesario.";
                }

                long converted = 0;
                if (long.TryParse(controlValue.Trim(), out converted))
                {
                    valorRetorno += "El campo " + FormatearLabel(controlName) + " no puede contener solo números.";
                }
            }
            return valorRetorno;
        }

        private bool IsPersonaHumana(string value)
        {
            // A substring match, so "Persona Humana Extranjera" and "Persona Física Extranjera"
            // count as human too.
            return value.ToLower().Contains("física") || value.ToLower().Contains("humana");
        }
        /// <summary>
        /// True only for the foreign human types; ValidarObligatoriedadPJ uses it to keep the
        /// exemption for foreign Tomadores.
        /// </summary>
        private bool IsPersonaHumanaExt(string tipoPersona)
        {
            return tipoPersona.ToLower().Contains("física extranjera")
                    || tipoPersona.ToLower().Contains("humana extranjera");
        }
        /// <summary>
        /// Devuelve el título recibido sin modificaciones.
        /// </summary>
        /// <param name="Titulo">Título del elemento</param>
        /// <returns>El mismo título recibido.</returns>
        public static string FormatearLabel(string Titulo)
        {
            return Titulo;
        }

        #endregion
    }
}

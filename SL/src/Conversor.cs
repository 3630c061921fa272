/*
 * Validates and normalizes identity document numbers. validarTipoDocumento strips dots, hyphens
 * and spaces, requires what remains to be letters and digits only, and for the three DNI-style
 * types also requires a positive integer. It returns either an error message or the normalized
 * number, and its out flag tells the caller which one it got. ValidarCUIT separately checks an
 * 11-digit tax number against a configured list of allowed prefixes and a mod-11 check digit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.Text.RegularExpressions;

namespace SL
{
    public class Conversor
    {

        private string sinCaracteresEspeciales(string numeroDeDoc)
        {
            // The pattern is anchored at both ends and needs at least one character, so an input
            // that is empty after stripping is reported as invalid too.
            Regex rRut = new Regex("^[0-9a-zA-Z]+$"); //SOLO NUMEROS Y LETRAS

            if (rRut.IsMatch(numeroDeDoc))
                return "";
            else
                return "ERROR: El número de documento contiene caracteres inválidos";
        }

        private string validarDni(string numeroDeDoc)
        {            
            string strResultado = "ERROR: DNI, Libreta Cívica o Libreta de Enrolamiento inválido";
            int nro;
            // Text beyond the Int32 range fails to parse and keeps the error message.
            bool resultado = Int32.TryParse(numeroDeDoc, out nro);
            if (resultado)
            {
                string num = nro.ToString();
                // The test runs on the reformatted number, so leading zeros do no harm ("00123"
                // becomes "123"), while zero itself ("0" or "000") is rejected.
                if (Regex.IsMatch(num, "^[1-9]"))
                {
                    strResultado = "";
                }
            }

            return strResultado;
        }


        private string ValidarCUIT(string CUIT)
        {
            if (CUIT.Length > 0)
            {
                Regex rRut = new Regex("[A-Z_a-z]"); //CARACTERES NO PERMITIDOS
                if (rRut.IsMatch(CUIT))
                    return "ERROR: CUIT inválido";
                else
                {
                    double K;
                    if (!double.TryParse(CUIT, out K))
                        return "ERROR: CUIT inválido";

                    if (CUIT.Length != 11)
                        return "ERROR: CUIT inválido";

                    // The prefix list is split on commas with no trimming, so "20,23" matches "20"
                    // but "20, 23" yields " 23", which never matches. A missing setting makes
                    // Split throw here.
                    List<string> _vs = System.Configuration.ConfigurationManager.AppSettings["ValidarCUITScomienzanCon"].Split(',').ToList<string>();
                    if (!_vs.Contains(CUIT.Substring(0, 2)))
                        return "El CUIT no es un nro de CUIT válido";

                    char[] _Char = CUIT.ToCharArray();
                    double _Acumulado=0;

                    int ShiftMinus = 0;
                    int Shift2 = 7;
                    for (int I = 5, j = 0; j < 10; I--, j++)
                    {
                        if (I >= 2)
                            _Acumulado += char.GetNumericValue(_Char[j]) * I;
                        else
                            ShiftMinus = 1;

                        if (ShiftMinus == 1 && Shift2 >= 2)
                        {
                            _Acumulado += char.GetNumericValue(_Char[j]) * Shift2;
                            Shift2--;
                        }
                    }
                    double _Rdo;
                    // Example: for "20123456786" the weighted sum is 148, and 148 % 11 = 5, so (11
                    // - 5) % 11 = 6, which matches the last digit. When the remainder is 1 the
                    // result is 10, which no digit can equal, so such numbers are always rejected.
                    _Rdo = (11 - (_Acumulado % 11)) % 11;

                    if (_Rdo == char.GetNumericValue(_Char[_Char.Length - 1]))
                        return "";
                    else
                        return "ERROR: CUIT inválido";
                }
            }
            else
                return "ERROR: CUIT inválido";
        }

        /// <summary>
        /// flag is 1 on any error and 0 on success. The return value is the error text in the first
        /// case and the normalized number in the second. A null numeroDeDoc throws at the first
        /// Replace.
        /// </summary>
        public string validarTipoDocumento(int tipoDocumento, string numeroDeDoc, out int flag)
        {
            string strResultado = "ERROR";
            string cuit = "";
            flag = 1;

            cuit = numeroDeDoc.Replace(".", "");
            cuit = cuit.Replace("-", "");
            cuit = cuit.Replace(" ", "");




            bool esDni = false;
            strResultado = sinCaracteresEspeciales(cuit);

            // The DNI check only runs when the character check passed, so an earlier error is kept
            // and never overwritten. Other document types need only letters and digits.
            if ((tipoDocumento == (int)Enumeradores.TipoDocumento.Documento_Nacional_de_Identidad
                || tipoDocumento == (int)Enumeradores.TipoDocumento.Libreta_Cívica || tipoDocumento == (int)Enumeradores.TipoDocumento.Libreta_de_Enrolamiento) && strResultado == "")
            {
                esDni = true;
                strResultado = validarDni(cuit);
            }
           
            


            if (strResultado.Equals(""))
            {
                flag = 0;
            }
            else
            {
                return strResultado;
            }

            string nro = "";
            if (!esDni)
            {
                nro = cuit;
            }
            else
            {
                // DNI-style numbers come back without leading zeros. For example, "00.123.456"
                // becomes "00123456" after stripping and then "123456".
                nro = Convert.ToInt32(cuit).ToString();
            }
            return nro;
        }

      


    }
}

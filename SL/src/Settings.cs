/*
 * Reads appSettings values from configuration. Get returns a single value, and GetList splits a
 * comma-separated value into a list. When a read throws, both methods log an error and a note
 * naming the missing key, then return String.Empty or null instead of rethrowing.
 */
using System;
using System.Security.Cryptography;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;

namespace SL
{
    public class Settings
    {
        /// <summary>
        /// Obtiene el valor de una clave definida en el web.config
        /// </summary>
        /// <param name="setting">Llave buscada en el web.config</param>
        /// <returns>Valor del parámetro.</returns>
        public static string Get(string setting)
        {
            try
            {
                // A key that is absent yields null here, not String.Empty, because the AppSettings
                // indexer does not throw for it.
                return ConfigurationManager.AppSettings[setting];
            }
            catch (Exception ex)
            {
                GestorErrores.RegistrarErrorBLL(ex);
                GestorBitacora.RegistrarBitacora(System.Diagnostics.TraceEventType.Error, "Falta el AppSetting <add key=\"" + setting + "\" value=\"\" />");
            }
            return String.Empty;
        }

        public static IList<string> GetList(string setting)
        {
            try
            {
                // No trimming is done, so "a, b" gives "a" and " b". An absent key makes Split
                // throw, which ends in the catch block and a null return.
                return ConfigurationManager.AppSettings[setting].Split(',').ToList<string>();
            }
            catch (Exception ex)
            {
                GestorErrores.RegistrarErrorBLL(ex);
                GestorBitacora.RegistrarBitacora(System.Diagnostics.TraceEventType.Error, "Falta el AppSetting <add key=\"" + setting + "\" value=\"\" />");
            }
            return null;
        }

       
    }
}

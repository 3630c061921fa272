/*
 * Builds a URL for the SRO client that carries an access token. getTokenURL sends the configured
 * application name and secret together with the CUIT and subject id as JSON to a token API. It
 * then appends the returned token and expiry as JSON text to the configured client URL. A single
 * shared instance is used through GetInstance.
 */
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

/// <summary>
/// JavaScriptSerializer fills these properties by name from the token API response.
/// </summary>
public class tokenGenerated
{
    public string token { get; set; }
    public string expires { get; set; }
}
namespace SL
{
    /// <summary>
    /// Gestor de obtención del token de acceso para el cliente SRO
    /// </summary>
    public class GestorSRO2
    {
        private GestorSRO2() { }

        private static readonly GestorSRO2 _instance = new GestorSRO2();

        public static GestorSRO2 GetInstance
        {
            get { return _instance; }
        }

        public string getTokenURL(Int64 cuit, int idSujeto)
        {
            try
            {
                //Se obtienes sus ubicaciones en el archivo de configuracion
                string APIUrl = Settings.Get("GeneradorToken_URL");
                string Aplication = Settings.Get("GeneradorToken_Aplication");
                string Secret = Settings.Get("GeneradorToken_Secret");
                string SROAPIUrl = Settings.Get("SROAPI_URL");
                string SROCliente = Settings.Get("SROCliente_URL");

                //Se ejecuta el API para generar el token
                var wc = new WebClient();
                wc.Headers.Add("content-type", "application/json");
                // The JSON is built by concatenation, and all four values are sent as strings,
                // including the numeric CUIT and subject id.
                string parameters = "{\"Aplication\": \"" + Aplication + "\"," +
                    "\"Secret\": \"" + Secret + "\"," +
                    "\"Username\": \"" + cuit.ToString() + "\"," +
                    "\"IdSujeto\": \"" + idSujeto.ToString() + "\"}";

                string result = System.Text.Encoding.UTF8.GetString(wc.UploadData(APIUrl, "POST", System.Text.Encoding.Default.GetBytes(parameters)));
                var serializer = new JavaScriptSerializer();
                // Deserializing comes before the token check, so a response that is not JSON
                // throws and ends in the catch block, which returns "" rather than the
                // authentication message.
                tokenGenerated element = serializer.Deserialize<tokenGenerated>(result);
                // The test looks for the text "token" anywhere in the raw response, not at the
                // parsed property.
                if (!result.Contains("token"))
                {
                    return "Error de autenticación";
                }
                wc.Encoding = Encoding.UTF8;
                wc.Headers.Add("Authorization", "Bearer " + element.token);
                string resultToGo = "{\"token\":" + "\"" + element.token + "\"," +
                "\"expires\":" + "\"" + element.expires + "\"}";
                return SROCliente + resultToGo;
            }
            catch (Exception e)
            {
                // The exception is only logged, and the method then returns an empty string.
                GestorErrores.RegistrarErrorBLL(e);
            }
            return "";
              
        }
    }
}

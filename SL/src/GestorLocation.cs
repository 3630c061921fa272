/*
 * Looks up an IP address in an XML geolocation service and returns its latitude and longitude. The
 * URL template is read from configuration once and formatted with the IP. The response is read in
 * full and parsed by ProcessResponse, and a status other than OK ends in an exception.
 */
using System;
 
using System.Net;
using System.IO;
using System.Xml.Linq;
using System.Configuration;
 
namespace SL
{
    public static class GestorLocation
    {
        public class LocationMap
        {
            public decimal latitud { get; set; }
            public decimal longitud { get; set; }
        }
        /// <summary>
        /// Read when the type is first used. The value is a format string whose {0} placeholder
        /// receives the IP address, and a missing key makes ToString throw during type
        /// initialization.
        /// </summary>
        private static string urlLocation = ConfigurationManager.AppSettings["UrlLocation"].ToString();
 
        public static LocationMap GetLocalization(string ipAddress)
        {
            //// url a procesar
            string url = String.Format(urlLocation, ipAddress);
 
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            string result = string.Empty;
 
            // Network and HTTP errors are not caught here and reach the caller.
            HttpWebResponse response = request.GetResponse() as HttpWebResponse;
 
            using (StreamReader sr = new StreamReader(response.GetResponseStream()))
            {
                result = sr.ReadToEnd();
            }
 
            //// procesa los datos recibidos
            LocationMap ubMap = ProcessResponse(result);
            if (ubMap != null)
                return ubMap;
            else
                throw new Exception("No se ha podido obtener la ubicación");
        }

        /// <summary>
        /// Procesa la cadena de respuesta Xml para la ubicación
        /// </summary>
        /// <param name="strResp"></param>
        /// <returns></returns>
        private static LocationMap ProcessResponse(string strResp)
        {
            //////// carga el xml en la cadena a procesar
            StringReader sr = new StringReader(strResp);
            XElement xmlelement = XElement.Load(sr);
            
            ////// obtiene el status de la petición
            string status = (string)xmlelement.Element("Status");
            // The comparison ignores case, so "ok" counts as success. A missing Status element
            // gives null, which differs from "OK" and also returns null.
            if (string.Compare(status, "OK", true) != 0)
            {
                return null;
            }
            else
            {
                LocationMap map = new LocationMap();
                // The explicit decimal conversions throw if the element is absent or its text is
                // not a number.
                map.latitud = (decimal)xmlelement.Element("Latitude");
                map.longitud = (decimal)xmlelement.Element("Longitude");                 
                return map;
            }
        }
    }
}

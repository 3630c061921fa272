using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Configuration;

namespace SL
{
   /// <summary>
    /// Gestor de Encriptado y Desencriptado de los datos de las páginas
   /// </summary>
    public static class GestorCrypto
    {
        //Almacenamos en variables del ámbito de la clase el vector
        //de inicialización y la cadena de encriptado
        private static byte[] _key = Encoding.ASCII.GetBytes(ConfigurationManager.AppSettings["key"].ToString());
        private static byte[] _iv = Encoding.ASCII.GetBytes(ConfigurationManager.AppSettings["iv"].ToString());

        
        /// <summary>
        /// Encripta el parámetro que se le envía.
        /// </summary>
        /// <param name="inputText">Parámetro a convertir.</param>
        /// <returns>Parámetro encriptado y convertido.</returns>
        public static string Encriptar(string inputText)
        {
            string txtEncriptada = EncriptarCodificar(inputText);
            return encodeBase64URL(txtEncriptada);
        }


        /// <summary>
        /// Desencripta el parámetro que se le envía.
        /// </summary>
        /// <param name="inputText">Parámetro encriptado y convertidoa desencriptar.</param>
        /// <returns>Parámetro desencriptado.</returns>
        public static string Desencriptar(string inputText)
        {
            string inputTextNormalizado = normalizarParametro(inputText);

            string txtNoDesencodificada = decodeBase64URL(inputTextNormalizado);

            return DesencriptarDecodificar(txtNoDesencodificada);
        }

        public static string EncriptarCodificar(string inputText)
        {
            byte[] inputByteArray = Encoding.UTF8.GetBytes(inputText);
            byte[] encryptedData;

            //Creamos un MemoryStream para devolver el cifrado como una cadena Base64
            RijndaelManaged myRijndael = new RijndaelManaged();

            using (MemoryStream ms = new MemoryStream(inputByteArray.Length))
            {
                using (CryptoStream cryptoStream = new CryptoStream(ms,
                myRijndael.CreateEncryptor(_key, _iv),
                CryptoStreamMode.Write))
                {
                    cryptoStream.Write(inputByteArray, 0, inputByteArray.Length);
                    cryptoStream.FlushFinalBlock();
                    cryptoStream.Close();
                }
                encryptedData = ms.ToArray();
            }

            return Convert.ToBase64String(encryptedData);
        }

        public static string DesencriptarDecodificar(string inputText)
        {

            byte[] inputByteArray = Convert.FromBase64String(inputText);
            string outputStr = string.Empty;

            RijndaelManaged myRijndael = new RijndaelManaged();
            //Creamos un MemoryStream para obtener la cadena antes de aplicar 
            //el cifrado
            using (MemoryStream ms = new MemoryStream(inputByteArray))
            {
                //Un flujo encriptado para desencriptar
                using (CryptoStream cs = new CryptoStream(ms,
                myRijndael.CreateDecryptor(_key, _iv),
                CryptoStreamMode.Read))
                {
                    using (StreamReader sr = new StreamReader(cs, true))
                    {
                        outputStr = sr.ReadToEnd();
                    }
                }
            }

            return outputStr;
        }
       
        public static string normalizarParametro(string unQueryString)
        {
            string rQueryString = Uri.EscapeUriString(unQueryString).Replace("%20", "+");
            rQueryString = encodeBase64URL(rQueryString);
            return rQueryString;
        }

        public  static string encodeBase64URL(string strBase64)
        {
            return strBase64.Replace('+', '-').Replace('/', '_');
        }

        public static string decodeBase64URL(string strBase64Url)
        {
            return strBase64Url.Replace('-', '+').Replace('_', '/');
        }
    }
}

// Runs SL's jobs once each against the stand-ins: SLExample.exe texto documento correo ip cuit idSujeto
using System;
using SL;

namespace SLExample
{
    static class Program
    {
        static void Main(string[] args)
        {
            // Encrypts the first argument, then decrypts the result, so both printed lines can be
            // compared with the input.
            string cifrado = GestorCrypto.Encriptar(args[0]);
            Console.WriteLine("Encriptado: " + cifrado);
            Console.WriteLine("Desencriptado: " + GestorCrypto.Desencriptar(cifrado));

            int flag;
            // The first argument is read as a national identity document and checked as args[1];
            // the call sets flag through out.
            string documento = new Conversor().validarTipoDocumento((int)Enumeradores.TipoDocumento.Documento_Nacional_de_Identidad, args[1], out flag);
            Console.WriteLine("Documento: " + documento + " (flag " + flag + ")");

            // The sender is fixed and the recipient comes from args[2].
            GestorEmail.SendMail("sro@ejemplo.example", args[2], "Ejemplo SL", "Correo de ejemplo de la capa de servicios.");
            Console.WriteLine("Correo enviado a " + args[2]);

            // A failed lookup prints its message, so the token job below still runs.
            try
            {
                GestorLocation.LocationMap lugar = GestorLocation.GetLocalization(args[3]);
                Console.WriteLine("Ubicación de " + args[3] + ": " + lugar.latitud + ", " + lugar.longitud);
            }
            catch (Exception e)
            {
                Console.WriteLine("Ubicación de " + args[3] + ": " + e.Message);
            }

            // args[4] is parsed as long because an 11-digit CUIT such as 20123456786 does not fit
            // an int; either parse throws FormatException on non-numeric text.
            Console.WriteLine("URL del cliente: " + GestorSRO2.GetInstance.getTokenURL(long.Parse(args[4]), int.Parse(args[5])));
        }
    }
}

// Does the desktop program's part against the reporting service's stand-in:
// SRODesktopExample.exe cuit clave tipoOperacion archivo.xml [archivo.xml ...]
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using SRODesktop.Helper;
using SROMasivo.SROService;

namespace SRODesktopExample
{
    static class Program
    {
        const string Version = "1.0";

        static void Main(string[] args)
        {
            var cliente = new RSMServiceSoapClient();
            // The array is empty when the cuit and password match no user; only the first match is
            // used after that.
            ResponseValidarUsuario[] usuarios = cliente.ValidarUsuario(args[0], args[1], Version, false);
            if (usuarios.Length == 0)
            {
                Console.WriteLine("Usuario o clave incorrectos.");
                return;
            }
            ResponseValidarUsuario usuario = usuarios[0];
            Console.WriteLine("Sesión de " + usuario.Denominacion);
            // The header is set before each call: Mono's client does not read it back from the answer.
            var header = new AuthenticationHeader { Token = usuario.Token };
            int tipo = int.Parse(args[2]);
            // First throws InvalidOperationException when no schema has the operation type given
            // as the third argument.
            ResponseGetEsquemas esquema = cliente.GetEsquemas(ref header, Version, usuario.IdSujeto).First(e => e.IdTipoOperacion == tipo);
            var ds = new DataSet();
            // Loading the schema into a DataSet gives the name of its first table, which
            // GetCondicionesXSchema receives with the schema text.
            ds.ReadXmlSchema(new StringReader(esquema.Esquema));
            HelperCondicionales.GetInstance.GetCondicionesXSchema(esquema.Esquema, ds.Tables[0].TableName);

            header = new AuthenticationHeader { Token = usuario.Token };
            // Lists are keyed by name, so ToDictionary throws ArgumentException if two lists share
            // a name.
            HelperListasExternas.GetInstance.setListas(cliente.GetListas(ref header, Version, usuario.IdSujeto)
                .ToDictionary(l => l.Nombre, l => l.Items.ToList()));

            int nro = 0;
            // Every argument after the third is an operation file, and nro numbers them from 1.
            foreach (string archivo in args.Skip(3))
            {
                var item = new GridOperItem { nro = ++nro, archivo = Path.GetFileName(archivo), path = archivo, tipoOperacion = esquema.Nombre, idTipoOperacion = tipo };
                item.operacion = HelperOperaciones.GetInstance.GetXML(archivo);
                // ValidarSchema returns the validation messages; once trimmed, an empty string
                // marks the file as OK.
                item.error = HelperOperaciones.GetInstance.ValidarSchema(archivo, esquema.Esquema).Trim();
                item.estado = item.error == "" ? GridOperItem.state.OK : GridOperItem.state.Error;
                // Only files that pass local validation are sent; a null Error in the reply means
                // the service accepted the operation and gave it a control number.
                if (item.estado == GridOperItem.state.OK)
                {
                    header = new AuthenticationHeader { Token = usuario.Token };
                    ResponseReportarOperacion respuesta = cliente.ReportarOperacion(ref header, Version, tipo, item.operacion, usuario.IdSujeto, usuario.IdOficial);
                    item.error = respuesta.Error ?? "";
                    item.nroControl = respuesta.NroControl;
                    item.estado = respuesta.Error == null ? GridOperItem.state.Envio_OK : GridOperItem.state.Error;
                }
                Console.WriteLine(item.nro + " | " + item.archivo + " | " + item.estado + " | " + item.error + " | " + item.nroControl);
            }
        }
    }
}

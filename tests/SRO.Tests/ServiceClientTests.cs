/*
 * Calls the reporting service's SOAP client against the stub server: login with the right and a
 * wrong password, schemas and reports that need the session token, and the version and update
 * files. After login, each call to GetEsquemas or ReportarOperacion sends an AuthenticationHeader
 * holding the token that ValidarUsuario returned.
 */
using System.IO;
using System.ServiceModel;
using SROMasivo.SROService;
using Xunit;

namespace SRO.Tests
{
    /// <summary>The reporting service's client against the stub server that tests/run.sh starts.</summary>
    public class ServiceClientTests
    {
        /// <summary>
        /// Format template whose only placeholder, {0}, is the Monto value, so one test can send a
        /// valid amount and an invalid one.
        /// </summary>
        const string Operacion = "<Operacion><Datos><CUIT>20123456786</CUIT><Moneda>ARS</Moneda><Monto>{0}</Monto><Residente>Si</Residente><Extranjero>Si</Extranjero></Datos></Operacion>";

        [Fact]
        public void ValidarUsuario_RightAndWrongPassword()
        {
            var cliente = new RSMServiceSoapClient();
            ResponseValidarUsuario[] usuario = cliente.ValidarUsuario("20123456786", "clave1", "1.0", false);
            Assert.Single(usuario);
            Assert.Equal("101", usuario[0].IdSujeto);
            Assert.Equal("7", usuario[0].IdOficial);
            Assert.Equal("Banco de Prueba S.A.", usuario[0].Denominacion);
            Assert.False(string.IsNullOrEmpty(usuario[0].Token));
            // A wrong password gives an empty array, not a fault.
            Assert.Empty(cliente.ValidarUsuario("20123456786", "otra", "1.0", false));
        }

        [Fact]
        public void Esquemas_NeedTheSession_AndOperacionesAreReported()
        {
            var cliente = new RSMServiceSoapClient();
            ResponseValidarUsuario usuario = cliente.ValidarUsuario("20123456786", "clave1", "1.0", false)[0];
            var header = new AuthenticationHeader { Token = usuario.Token };

            ResponseGetEsquemas[] esquemas = cliente.GetEsquemas(ref header, "1.0", usuario.IdSujeto);
            Assert.Equal(1, esquemas[0].IdTipoOperacion);
            Assert.Equal("Operacion", esquemas[0].Nombre);
            Assert.Contains("<xs:schema", esquemas[0].Esquema);
            // Mono's WCF client does not read the header back from the answer, so it is set again.
            header = new AuthenticationHeader { Token = usuario.Token };

            ResponseReportarOperacion valida = cliente.ReportarOperacion(ref header, "1.0", 1, string.Format(Operacion, "150.5"), usuario.IdSujeto, usuario.IdOficial);
            // A valid report gets a positive control number and no error.
            Assert.True(int.Parse(valida.NroControl) > 0);
            Assert.Null(valida.Error);
            header = new AuthenticationHeader { Token = usuario.Token };
            // "mucho" is not a number, so the report gets no control number and an error naming
            // Monto.
            ResponseReportarOperacion invalida = cliente.ReportarOperacion(ref header, "1.0", 1, string.Format(Operacion, "mucho"), usuario.IdSujeto, usuario.IdOficial);
            Assert.Null(invalida.NroControl);
            Assert.Contains("Monto", invalida.Error);

            var sinSesion = new AuthenticationHeader { Token = "otro" };
            // A token the server does not know is rejected with a SOAP fault.
            FaultException fault = Assert.Throws<FaultException>(() => cliente.GetEsquemas(ref sinSesion, "1.0", usuario.IdSujeto));
            Assert.Equal("Usuario no autenticado", fault.Message);
        }

        [Fact]
        public void Version_AndUpdateFiles()
        {
            var cliente = new RSMServiceSoapClient();
            Assert.Equal("2.0.0", cliente.GetSROMVersion());
            ResponseEnviarArchivos[] archivos = cliente.UpdateSROM();
            // Array.Find returns null when no file has that name, and then the asserts below fail.
            ResponseEnviarArchivos exe = System.Array.Find(archivos, a => a.FileName == "SROMasivo.exe");
            Assert.Equal(File.ReadAllBytes(Path.Combine(Entorno.Run, "update", "SROMasivo.exe")), exe.Value);
            // Size has to match the length of the bytes sent.
            Assert.Equal(exe.Value.Length, exe.Size);
        }
    }
}

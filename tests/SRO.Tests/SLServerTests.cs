/*
 * Tests read delivered mail from the maildir under Entorno.Run and compare file counts taken
 * before and after each send. Ajuste points a setting at a wrong server or secret only for the
 * length of a using block, and restores it afterwards so later tests see the original value.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Reflection;
using System.Text;
using SL;
using Xunit;

namespace SRO.Tests
{
    /// <summary>SL's jobs that talk to servers: the stub server and the SMTP server that tests/run.sh starts.</summary>
    public class SLServerTests
    {
        /// <summary>
        /// Asserts that exactly one message arrived since the count antes, then returns the text of
        /// the newest file by last write time; with antes 3 the folder must hold 4 files.
        /// </summary>
        static string UltimoCorreo(int antes)
        {
            string[] nuevos = Directory.GetFiles(Path.Combine(Entorno.Run, "mail", "new"));
            Assert.Equal(antes + 1, nuevos.Length);
            return File.ReadAllText(nuevos.OrderBy(File.GetLastWriteTimeUtc).Last());
        }

        /// <summary>
        /// Gives 0 while the new folder does not exist yet, so the first test that sends mail can
        /// still compare counts.
        /// </summary>
        static int Correos() => Directory.Exists(Path.Combine(Entorno.Run, "mail", "new")) ? Directory.GetFiles(Path.Combine(Entorno.Run, "mail", "new")).Length : 0;

        [Fact]
        public void Mail_ReachesTheServerWithTestPrefixesAndLegalNotice()
        {
            int antes = Correos();
            GestorEmail.SendMail("sro@prueba.example", "destino@prueba.example", new[] { "copia@prueba.example" }, "Aviso", "Hola");
            string correo = UltimoCorreo(antes);
            Assert.Contains("Subject: [TEST] Aviso", correo);
            Assert.Contains("copia@prueba.example", correo);
            // Takes the text after the blank line that follows the base64
            // Content-Transfer-Encoding header, joins its lines up to a blank line or a MIME
            // boundary, and decodes the result as UTF-8.
            string cuerpo = Encoding.UTF8.GetString(Convert.FromBase64String(string.Concat(
                correo.Substring(correo.IndexOf("\n\n", correo.IndexOf("Content-Transfer-Encoding: base64")) + 2).Split('\n').TakeWhile(l => l.Trim() != "" && !l.StartsWith("--")).Select(l => l.Trim()))));
            // The call only passes "Hola", so the PRUEBA prefix and the legal notice must come
            // from SendMail itself.
            Assert.StartsWith("PRUEBA<br><br>Hola<br><br>---", cuerpo);
            Assert.Contains("AVISO LEGAL", cuerpo);
            Assert.EndsWith("or permitted by the Agency.", cuerpo);
        }

        [Fact]
        public void Mail_UnreachableServer_PlainExceptionOrOriginal()
        {
            using (new Ajuste("SmtpServer", "127.0.0.2"))
            {
                // Assert.Throws requires the exact type, so SendMail must wrap the failure in a
                // plain Exception, while SendMailException lets the SmtpException through.
                Exception e = Assert.Throws<Exception>(() => GestorEmail.SendMail("sro@prueba.example", "destino@prueba.example", "Aviso", "Hola"));
                Assert.False(string.IsNullOrEmpty(e.Message));
                Assert.Throws<SmtpException>(() => GestorEmail.SendMailException("sro@prueba.example", "destino@prueba.example", "Aviso", "Hola"));
            }
        }

        [Fact]
        public void Location_KnownIpGivesItsPlace_UnknownThrows()
        {
            GestorLocation.LocationMap lugar = GestorLocation.GetLocalization("200.45.10.1");
            Assert.Equal(-34.6037m, lugar.latitud);
            Assert.Equal(-58.3816m, lugar.longitud);
            Exception e = Assert.Throws<Exception>(() => GestorLocation.GetLocalization("10.9.9.9"));
            Assert.Equal("No se ha podido obtener la ubicación", e.Message);
        }

        [Fact]
        public void TokenUrl_RightSecretGivesClientUrlAndToken_WrongSecretFails()
        {
            string url = GestorSRO2.GetInstance.getTokenURL(20123456786, 101);
            // The token response's JSON follows auth= unescaped: a token of 32 hex digits and a
            // UTC expiry.
            Assert.Matches("^http://127\\.0\\.0\\.1:8701/cliente\\?auth=\\{\"token\":\"[0-9a-f]{32}\",\"expires\":\"[0-9T:Z-]+\"\\}$", url);
            // With a wrong secret, getTokenURL returns an error message instead of throwing.
            using (new Ajuste("GeneradorToken_Secret", "otro"))
                Assert.Equal("Error de autenticación", GestorSRO2.GetInstance.getTokenURL(20123456786, 101));
        }
    }
}

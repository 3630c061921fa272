/*
 * Unit tests for the SL library's shared helpers: encryption and JSON round trips, error and log
 * routing, settings lookup, text and table utilities, document number checks, enum helpers, the
 * tagged domain exception and an embedded resource label. The logging tests make their calls
 * inside a Registro scope, and the asserts expect its Lineas to hold the written lines in call
 * order, so they index lines by the position of each call. Ajuste is used in a using block to
 * change an app setting within that block. The settings asserts depend on the test project's
 * configuration holding the values they read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using SL;
using SL.Exceptions;
using Xunit;

namespace SRO.Tests
{
    public class SLTests
    {
        [Fact]
        public void Crypto_RoundTripsAndIsUrlSafe()
        {
            // The text holds '=', '&' and ':', which a query string would have to carry.
            string texto = "cuit=20123456786&idSujeto=101&fecha=2024-05-01T10:00:00";
            string cifrado = GestorCrypto.Encriptar(texto);
            // '+' and '/' are the two standard Base64 characters that are not URL safe, so the
            // ciphertext must use neither.
            Assert.DoesNotContain("+", cifrado);
            Assert.DoesNotContain("/", cifrado);
            Assert.NotEqual(texto, cifrado);
            Assert.Equal(texto, GestorCrypto.Desencriptar(cifrado));
            // Accented letters and 'ñ' must survive the round trip, so the text encoding used
            // around the cipher keeps non-ASCII characters.
            Assert.Equal("razón=Peña ñandú", GestorCrypto.Desencriptar(GestorCrypto.Encriptar("razón=Peña ñandú")));
        }

        /// <summary>
        /// Plain object with a list property, used by the JSON round trip and as the extra object
        /// logged with an error, whose Nombre then shows up in the logged JSON.
        /// </summary>
        public class Paquete { public string Nombre { get; set; } public List<int> Valores { get; set; } }

        [Fact]
        public void Json_RoundTripsAnObjectWithAList()
        {
            // The round trip has to keep both the non-ASCII string and the order of the list
            // items.
            string json = GestorJSON.GetInstance.SerializeObject(new Paquete { Nombre = "ñandú", Valores = new List<int> { 1, 2, 3 } });
            Paquete p = GestorJSON.GetInstance.DeserializeObject<Paquete>(json);
            Assert.Equal("ñandú", p.Nombre);
            Assert.Equal(new[] { 1, 2, 3 }, p.Valores);
        }

        [Fact]
        public void Errores_GoToTheirPolicies_AndBitacoraToItsCategory()
        {
            using (var registro = new Registro())
            {
                GestorErrores.RegistrarErrorDAL(new InvalidOperationException("dal"));
                GestorErrores.RegistrarErrorUI(new InvalidOperationException("ui"));
                GestorErrores.RegistrarErrorBLL(new InvalidOperationException("bll"));
                GestorErrores.RegistrarErrorBLL(new Exception("externa", new ArgumentException("interna")));
                // A DomainException writes no line: eight calls are made here but seven lines are
                // expected, and line index 4 is already the warning.
                GestorErrores.RegistrarErrorBLL(new DomainException("TAG", "de dominio"));
                // The expected line repeats the level, "Warning: Warning: aviso", because the
                // level both prefixes the entry and starts its text.
                GestorBitacora.RegistrarBitacora(TraceEventType.Warning, "aviso");
                // The user and the message are joined with '|' in the logged text.
                GestorBitacora.RegistrarBitacora(TraceEventType.Information, "usuario1", "ingreso");
                // Passing an object with the exception sends it to the Replace policy, like the
                // exception with an inner one at index 3.
                GestorErrores.RegistrarErrorBLL(new InvalidOperationException("con objeto"), new Paquete { Nombre = "p1" });

                // Seven lines for eight calls, because the domain exception above adds none.
                Assert.Equal(7, registro.Lineas.Count);
                Assert.StartsWith("Exception Policy DAL: Error: System.InvalidOperationException: dal", registro.Lineas[0]);
                Assert.StartsWith("Exception Policy UI: Error: System.InvalidOperationException: ui", registro.Lineas[1]);
                Assert.StartsWith("Exception Policy BLL: Error: System.InvalidOperationException: bll", registro.Lineas[2]);
                Assert.StartsWith("Exception Policy Replace: Error: System.Exception: externa", registro.Lineas[3]);
                Assert.Contains("interna", registro.Lineas[3]);
                Assert.Equal("Warning: Warning: aviso", registro.Lineas[4]);
                Assert.Equal("Information: Information: usuario1|ingreso", registro.Lineas[5]);
                // The object goes with the original exception, which is kept as the inner one.
                Assert.StartsWith("Exception Policy Replace: Error: System.Exception: Objeto BIZ:{\"Nombre\":\"p1\"", registro.Lineas[6]);
                Assert.Contains("System.InvalidOperationException: con objeto", registro.Lineas[6]);
            }
        }

        [Fact]
        public void Settings_ReadAppSettings_AndAMissingListIsNullAndLogged()
        {
            // Get returns the raw appSettings value for the key.
            Assert.Equal("0123456789abcdef", Settings.Get("key"));
            // GetList splits one setting into its items, in order.
            Assert.Equal(new[] { "uno", "dos", "tres" }, Settings.GetList("Listado"));
            Assert.Equal("POSTGRESQL", GestorUtilidades.ObtenerMotorBaseDatosMatriz());
            using (new Ajuste("MotorBaseDatosMatriz", "SQLSERVER"))
                Assert.Equal("SQLSERVER", GestorUtilidades.ObtenerMotorBaseDatosMatriz());
            using (var registro = new Registro())
            {
                // A missing list gives null rather than throwing. The expected log has two lines:
                // a BLL policy line for a NullReferenceException, then an Error line that shows
                // the add element to put in the configuration.
                Assert.Null(Settings.GetList("NoExiste"));
                Assert.StartsWith("Exception Policy BLL: Error: System.NullReferenceException", registro.Lineas[0]);
                Assert.Equal("Error: Error: Falta el AppSetting <add key=\"NoExiste\" value=\"\" />", registro.Lineas[1]);
            }
        }

        /// <summary>
        /// Serializable class whose list is mutable, so the clone test can show that the copy's
        /// list is a separate object.
        /// </summary>
        [Serializable]
        public class Carpeta { public string Nombre; public List<string> Archivos = new List<string>(); }

        [Fact]
        public void Utilidades_TextHelpers()
        {
            // Each accented letter maps to its base letter, including 'Ñ' to 'N' and 'Ç' to 'C'.
            Assert.Equal("Nandu Ce", GestorUtilidades.QuitarAcentos("Ñandú Çé"));
            // Every character that is not a letter or digit becomes a decimal entity, including
            // the comma, the space and '%'. For example 'í' becomes &#237; and ',' becomes &#44;.
            Assert.Equal("S&#237;&#44;&#32;5&#37;", GestorUtilidades.HtmlEncode("Sí, 5%"));

            var original = new Carpeta { Nombre = "a" };
            original.Archivos.Add("x.xml");
            // Adding a file to the copy must leave the original with its single file, which shows
            // the list was copied and not shared.
            Carpeta copia = GestorUtilidades.DeepClone(original);
            copia.Archivos.Add("y.xml");
            Assert.Equal("a", copia.Nombre);
            Assert.Single(original.Archivos);
        }

        [Fact]
        public void Utilidades_BuildTables()
        {
            var nodos = new List<Nodo> { new Nodo(1, "Raíz", 0, 2, true), new Nodo(2, "Hoja", 1, 0, false) };

            // One column of the given type is filled from the named property, with one row per
            // item in list order.
            DataTable parametro = GestorUtilidades.CrearTablaParaParametro(nodos, "Nombre", "System.String");
            Assert.Equal(new[] { "Raíz", "Hoja" }, new[] { parametro.Rows[0][0], parametro.Rows[1][0] });

            // Converter makes one column per property of Nodo (five here), typed like the
            // property, so Activo is bool and ParentId keeps the int 1.
            DataTable convertida = Converter<Nodo>.Convert(nodos);
            Assert.Equal(5, convertida.Columns.Count);
            Assert.Equal(typeof(bool), convertida.Columns["Activo"].DataType);
            Assert.Equal("Hoja", convertida.Rows[1]["Nombre"]);
            Assert.Equal(1, convertida.Rows[1]["ParentId"]);

            // CrearTabla rebuilds a table from a data reader and keeps the reader's column types
            // and row values.
            DataTable leida = GestorUtilidades.CrearTabla(convertida.CreateDataReader());
            Assert.Equal(2, leida.Rows.Count);
            Assert.Equal(typeof(int), leida.Columns["Id"].DataType);
            Assert.Equal(true, leida.Rows[0]["Activo"]);
        }

        [Fact]
        public void Conversor_ValidaNumeroDeDocumento()
        {
            int flag;
            var conversor = new Conversor();
            // For a national identity document the dots are stripped, so "12.345.678" gives
            // "12345678" and the flag is 0.
            Assert.Equal("12345678", conversor.validarTipoDocumento((int)Enumeradores.TipoDocumento.Documento_Nacional_de_Identidad, "12.345.678", out flag));
            Assert.Equal(0, flag);
            // A passport number with '#' returns the error text and sets the flag to 1.
            Assert.Equal("ERROR: El número de documento contiene caracteres inválidos",
                conversor.validarTipoDocumento((int)Enumeradores.TipoDocumento.Pasaporte, "AB#123", out flag));
            Assert.Equal(1, flag);
        }

        [Fact]
        public void Enumeradores_Helpers()
        {
            // GetDescription returns the member's description text. For Rectificado that text is
            // the same as the name.
            Assert.Equal("Adecuado con necesidad de mejoras", Enumeradores.OpcionesInformeRevisor.AdecuadoConNecesidadMejoras.GetDescription());
            Assert.Equal("Rectificado", Enumeradores.EstadoOperacion.Rectificado.GetDescription());
            // Archivado counts as a final state of an operation, while BajoAnalisis does not.
            Assert.True(Enumeradores.EsEstadoOperacionFinal((int)Enumeradores.EstadoOperacion.Archivado));
            Assert.False(Enumeradores.EsEstadoOperacionFinal((int)Enumeradores.EstadoOperacion.BajoAnalisis));
            // The numeric code is turned into the enum member's name, for example 7 gives
            // "EnviadoConErrores".
            Assert.Equal("EnviadoConErrores", Enumeradores.NombreEstadoNotificacionMasiva(7));
            Assert.Equal("Preparando", Enumeradores.NombreEstadoNotificacionMasiva(9));
            // Pendiente is not one of the states that EsEstadoSujetoObligadoNotificacionMasiva
            // accepts, while EnviadoOK is.
            Assert.False(Enumeradores.EsEstadoSujetoObligadoNotificacionMasiva((int)Enumeradores.EstadoNotificacionMasiva.Pendiente));
            Assert.True(Enumeradores.EsEstadoSujetoObligadoNotificacionMasiva((int)Enumeradores.EstadoNotificacionMasiva.EnviadoOK));
            Assert.Equal("OFICIO", Enumeradores.NombreTipoOperacionSAIR(2));
        }

        [Fact]
        public void DomainException_MessageCarriesItsTag()
        {
            // The message is the tag in square brackets, a space, then the text.
            Assert.Equal("[SUMARIO] No se pudo guardar", new DomainException("SUMARIO", "No se pudo guardar").Message);
        }

        [Fact]
        public void ViewResource_ReadsItsLabelFromTheEmbeddedResx()
        {
            // The generated resource class reads the label from the resx embedded in the assembly.
            Assert.Equal("Fecha desde", EVROLIN.Resource.ViewResource.fecha_desde);
        }
    }
}

/*
 * Tests of the desktop program's helpers: schema validation of operation XML files with the
 * conditional rules taken from the schema, amount and uniqueness checks on DataSets, field
 * validators, the GestorSMVM lookup by date, external lists filled from the stub service, zip
 * compression and proxy setup. The static constructor loads the conditions of Prueba.xsd into the
 * shared HelperCondicionales instance before any test runs. Validar then applies text replacements
 * to the valid sample Valida.xml, writes the result to a temp file and runs ValidarSchema, so each
 * validation test is a small edit away from a file that gives an empty message. The nested-choice
 * test loads the conditions of Anidado.xsd into the same shared instance. The service and proxy
 * tests rely on the stub server and the settings of the test run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using SRODesktop.Helper;
using SROMasivo.SROService;
using Xunit;

namespace SRO.Tests
{
    public class SRODesktopTests
    {
        /// <summary>
        /// Both files are read from the data folder relative to the working directory. Static field
        /// initializers run before the static constructor body, so Esquema is already set when it
        /// is used there.
        /// </summary>
        static readonly string Esquema = File.ReadAllText(Path.Combine("data", "Prueba.xsd"));
        static readonly string Valida = File.ReadAllText(Path.Combine("data", "Valida.xml"));

        static SRODesktopTests()
        {
            CargarCondiciones(Esquema);
        }

        static void CargarCondiciones(string esquema)
        {
            // As the desktop program does: the conditions are loaded once, under the name of the
            // schema DataSet's first table, which is the name ValidarSchema looks them up by.
            var ds = new DataSet();
            // Reading the schema into a DataSet creates its tables, which gives the name of the
            // first table used as the key for the conditions.
            ds.ReadXmlSchema(new StringReader(esquema));
            HelperCondicionales.GetInstance.GetCondicionesXSchema(esquema, ds.Tables[0].TableName);
        }

        /// <summary>Validates Valida.xml with each replacement applied (pairs of old, new text).</summary>
        static string Validar(params string[] cambios)
        {
            // The replacements are consumed in pairs of old text and new text, and each pair works
            // on the text left by the pair before it. An odd count throws at cambios[i + 1].
            string xml = Valida;
            for (int i = 0; i < cambios.Length; i += 2)
            {
                // Checking that the old text is present makes a stale sample fail the test instead
                // of validating an unchanged file.
                Assert.Contains(cambios[i], xml);
                // string.Replace changes every occurrence, so a value repeated in several rows
                // changes in all of them.
                xml = xml.Replace(cambios[i], cambios[i + 1]);
            }
            // GetTempFileName creates a new empty file on each call, so tests never share an input
            // file.
            string archivo = Path.GetTempFileName();
            File.WriteAllText(archivo, xml);
            return HelperOperaciones.GetInstance.ValidarSchema(archivo, Esquema);
        }

        [Fact]
        public void GetXML_DropsTheDeclarationAndRootAttributes()
        {
            string archivo = Path.GetTempFileName();
            File.WriteAllText(archivo, "<?xml version=\"1.0\"?>\r\n<Operacion version=\"2\" xmlns=\"urn:x\"><Datos/></Operacion>\r\n");
            // The expected result has no declaration, no attributes on the root (the xmlns is
            // removed too) and no trailing line break.
            Assert.Equal("<Operacion><Datos/></Operacion>", HelperOperaciones.GetInstance.GetXML(archivo));
        }

        [Fact]
        public void ValidarSchema_AValidFileHasNoMessage()
        {
            // Valida.xml has a Peso, limited by valorMaximo, in the grid nested in Productos.
            Assert.Equal("", Validar());
        }

        [Fact]
        public void ValidarSchema_StructureErrors()
        {
            // A non-numeric value in a numeric element gives a schema message that names the
            // field.
            Assert.Contains("Cuotas", Validar("<Cuotas>3</Cuotas>", "<Cuotas>tres</Cuotas>"));
            // Two Producto elements inside one Detalle node are reported as a malformed document.
            Assert.Equal("ERROR! Documento XML mal formado. Uno de los nodos Detalle, contiene mas de un elemento Producto",
                Validar("<Producto>P1 - tornillos</Producto>", "<Producto>P1 - tornillos</Producto><Producto>P1 - tuercas</Producto>"));
            // Structure messages like these end without a line break, unlike the rule messages
            // tested further on.
            Assert.Equal("ERROR! El campo Codigo no puede estar vacío.", Validar("<Codigo>ABC</Codigo>", "<Codigo></Codigo>"));
            Assert.Equal("ERROR! El campo Cuotas no acepta valores negativos.", Validar("<Cuotas>3</Cuotas>", "<Cuotas>-3</Cuotas>"));
        }

        [Fact]
        public void ValidarSchema_ConditionalGroup()
        {
            // Removing Garante while TieneGarante is true breaks the condition that requires it.
            Assert.Equal("Si completo el campo: TieneGarante con el valor: True, entonces debe completar el campo: Garante.",
                Validar("<Garante>Juan Pérez</Garante>", ""));
            // The message shows the boolean as "False" or "True" with a capital letter, whatever
            // case the file used.
            Assert.Equal("Si completo el campo: TieneGarante con el valor: False, entonces NO debe completar el campo: Garante.",
                Validar("<TieneGarante>true</TieneGarante>", "<TieneGarante>false</TieneGarante>"));
        }

        [Fact]
        public void ValidarSchema_FuncionAndFieldRules()
        {
            string nl = Environment.NewLine;
            // Changing only the last digit makes the CUIT check fail. Each rule message ends with
            // Environment.NewLine.
            Assert.Equal("El CUIT del campo CUIT no es un nro de CUIT válido" + nl, Validar("20123456786", "20123456780"));
            // 0.5 is below Monto's minimum of 1, and 1000.01 on the next line is above its maximum
            // of 1000.
            Assert.Equal("Elemento <Monto> posee un valor menor al permitido (1)" + nl, Validar("150.50", "0.5"));
            Assert.Equal("Elemento <Monto> posee un valor máximo al permitido (1000)" + nl, Validar("150.50", "1000.01"));
            // "AB1" breaks the Codigo format that "ABC" satisfies, and the message shows the bad
            // value in square brackets.
            Assert.Equal("El campo <Codigo> con valor [AB1] posee formato incorrecto." + nl, Validar("<Codigo>ABC</Codigo>", "<Codigo>AB1</Codigo>"));
        }

        [Fact]
        public void ValidarSchema_GridRules()
        {
            // A filtered rule only finds rows of Productos that pass its filter (Tipo A).
            Assert.Contains("En la grilla Detalle el valor p2 en el campo Producto no se encuentra dentro de la tabla Productos.",
                Validar("P1 - tornillos", "P2 - tuercas", "<Cantidad>1</Cantidad>", "<Cantidad>0</Cantidad>", "<Cantidad>0</Cantidad>\n  </Productos>\n  <Detalle>", "<Cantidad>1</Cantidad>\n  </Productos>\n  <Detalle>"));
            // With Residente "Si", exactly one row of Productos may have Tipo B.
            Assert.Contains("En la grilla Productos en la columna Tipo debe registrar solamente una fila con : b", Validar("<Tipo>A</Tipo>", "<Tipo>B</Tipo>"));
            // The mismatch of the first row is kept though the second row matches.
            Assert.Equal("En la sección Productos para el registro identificado con P1, el valor ingresado en el campo Cantidad no coincide con lo cargado en la sección Detalle. " + Environment.NewLine,
                Validar("<Cantidad>1</Cantidad>", "<Cantidad>2</Cantidad>"));
            // Residente "Si" cannot go together with Extranjero "No".
            Assert.Equal("La opción [Si] en el elemento <Residente> no se puede seleccionar en caso de haberse seleccionado la opción [No] en el elemento <Extranjero>." + Environment.NewLine,
                Validar("<Extranjero>Si</Extranjero>", "<Extranjero>No</Extranjero>"));
            // The sample has a Producto P1 and a Producto P2. Turning P1 into P2 makes a
            // duplicate, reported with the value lowercased.
            Assert.Contains("El valor:  p2, del campo: Producto, debe ser único.", Validar("<Producto>P1</Producto>", "<Producto>P2</Producto>"));
            // Turning both products into the placeholder "Elegir..." gives no uniqueness message,
            // so the placeholder is not counted as a repeated value.
            Assert.DoesNotContain("debe ser único", Validar("<Producto>P1</Producto>", "<Producto>Elegir...</Producto>", "<Producto>P2</Producto>", "<Producto>Elegir...</Producto>"));
        }

        /// <summary>Validates an XML text, written to a file, against a schema from data/.</summary>
        static string ValidarContra(string esquema, string xml)
        {
            string archivo = Path.GetTempFileName();
            File.WriteAllText(archivo, xml);
            // The schema is read from data/ on each call, while the conditions come from whatever
            // CargarCondiciones loaded last.
            return HelperOperaciones.GetInstance.ValidarSchema(archivo, File.ReadAllText(Path.Combine("data", esquema)));
        }

        [Fact]
        public void ValidarSchema_NamespacedSchemaWithANestedChoice()
        {
            // The file has a declaration and no namespace, as GetXML leaves it; the schema has a
            // target namespace and a choice nested in Cliente's sequence.
            CargarCondiciones(File.ReadAllText(Path.Combine("data", "Anidado.xsd")));
            // Only the part of Cliente after CUIT changes between cases. That part picks a branch
            // of the nested choice and sets Monto.
            Func<string, string> validar = cliente => ValidarContra("Anidado.xsd",
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Operacion><Cliente><CUIT>20123456786</CUIT>" + cliente + "</Cliente></Operacion>");
            // The Aval branch with ConAval true meets the condition, so the file is valid.
            Assert.Equal("", validar("<ConAval>true</ConAval><Aval>Ana</Aval><Monto>10</Monto>"));
            Assert.Equal("Si completo el campo: ConAval con el valor: True, entonces debe completar el campo: Aval.",
                validar("<ConAval>true</ConAval><Monto>10</Monto>"));
            // With ConAval false the Prenda branch meets the condition, and only Monto's 1000.5
            // above 1000 is reported.
            Assert.Equal("Elemento <Monto> posee un valor máximo al permitido (1000)" + Environment.NewLine,
                validar("<ConAval>false</ConAval><Prenda>Auto</Prenda><Monto>1000.5</Monto>"));
        }

        [Fact]
        public void ValidarSchema_RelatedSubjectsOfAnAction()
        {
            // The action holds two related subjects, and only the nature of their link changes
            // between calls.
            Func<string, string, string> validar = (primero, segundo) => ValidarContra("Vinculados.xsd",
                "<Operacion><Tipo_de_acci93n><Accion>Alta de condóminos u otros sujetos</Accion>"
                + "<IDENTIFICACI98N_DE_OTROS_SUJETOS_VINCULADOS_A_LA_ACCI98N88Alta><Naturaleza_del_v92nculo_con_elX85Xlos_clientes88Alta>" + primero
                + "</Naturaleza_del_v92nculo_con_elX85Xlos_clientes88Alta><CUIT_CUIL_CDI_CIE88VinculadoAlta>20123456786</CUIT_CUIL_CDI_CIE88VinculadoAlta></IDENTIFICACI98N_DE_OTROS_SUJETOS_VINCULADOS_A_LA_ACCI98N88Alta>"
                + "<IDENTIFICACI98N_DE_OTROS_SUJETOS_VINCULADOS_A_LA_ACCI98N88Alta><Naturaleza_del_v92nculo_con_elX85Xlos_clientes88Alta>" + segundo
                + "</Naturaleza_del_v92nculo_con_elX85Xlos_clientes88Alta><CUIT_CUIL_CDI_CIE88VinculadoAlta>27123456780</CUIT_CUIL_CDI_CIE88VinculadoAlta></IDENTIFICACI98N_DE_OTROS_SUJETOS_VINCULADOS_A_LA_ACCI98N88Alta>"
                + "</Tipo_de_acci93n></Operacion>");
            string participante = "Participante en la constitución y organización del FCI/Fideicomiso";
            // The participant belongs to the FCI and the fideicomiso sets; a fiduciario puts the
            // subjects in the fideicomiso set, and the FCI set's message is not kept.
            Assert.Equal("", validar(participante, "Fiduciario"));
            // With a tutor no set accepts both subjects, and the message lists the allowed values
            // starting with "Fiduciario".
            Assert.StartsWith("En <IDENTIFICACI98N_DE_OTROS_SUJETOS_VINCULADOS_A_LA_ACCI98N88Alta> para el/los elemento/s \"Naturaleza_del_v92nculo_con_elX85Xlos_clientes88Alta\", sólo están permitidos los valores: \"Fiduciario\"",
                validar(participante, "Tutor"));
        }

        [Fact]
        public void ValidarMontosSegunTipoMoneda_AmountsThatAreNotNumbersAreAnError()
        {
            var ds = new DataSet();
            DataTable datos = ds.Tables.Add("Datos");
            datos.Columns.Add("Moneda");
            datos.Columns.Add("Monto");
            datos.Columns.Add("MontoPesos");
            datos.Rows.Add("ARS", "", "");
            // The function text and the second argument (table name, then the two amount columns)
            // are the inputs ValidarMontosSegunTipoMoneda parses. Empty amounts for the currency
            // "ARS" give the generic amount error.
            string[] funcion = { "LuegoGuardado?ValidarMontosSegunTipoMoneda:*Moneda:(ARS)" };
            Assert.Equal("Error en montos cargados.",
                HelperOperaciones.GetInstance.ValidarMontosSegunTipoMoneda(funcion, new[] { "Datos", "Monto", "MontoPesos" }, null, ds));
        }

        [Fact]
        public void ValorUnivocoEnTablas_NamesTheValueAndTheField()
        {
            var ds = new DataSet();
            ds.Tables.Add("Clientes").Columns.Add("CUIT");
            ds.Tables.Add("Vinculados").Columns.Add("CUITVinculado");
            ds.Tables["Clientes"].Rows.Add("20123456786");
            ds.Tables["Vinculados"].Rows.Add("20123456786");
            // The message shows the repeated value, the element of the first table and the name of
            // the second table.
            Assert.Equal("El valor [20123456786] del elemento <CUIT> no puede repetirse en Vinculados",
                HelperOperaciones.GetInstance.ValorUnivocoEnTablas("Clientes", "Vinculados", "CUIT", "CUITVinculado", ds));
        }

        [Fact]
        public void GestorValidaciones_MessagesNameTheRightField()
        {
            var validaciones = GestorValidaciones.GetInstance;
            // A value that is not a decimal number is reported with the element name and the
            // value.
            Assert.Equal("El elemento <Monto> con valor [abc] no posee formato de número decimal.",
                validaciones.ValidarDecimalPositivo(new Dictionary<string, object> { { "Monto", "abc" } }));
            // The message names the number field, not the type field, and "0123" is not a valid
            // national identity number.
            Assert.Equal("El valor del campo NroDoc no es un nro de Documento Nacional de Identidad válido",
                validaciones.ValidarDOC(new Dictionary<string, object> { { "TipoDoc", "Documento Nacional de Identidad" }, { "NroDoc", "0123" } }));
            // Likewise the code field is named, and "123" is not a valid SEDOL.
            Assert.Equal("El valor del campo CodigoVN no es un nro de SEDOL válido",
                validaciones.ValidarCodigoVN(new Dictionary<string, object> { { "TipoVN", "SEDOL" }, { "CodigoVN", "123" } }));
        }

        [Fact]
        public void GestorValidaciones_EmptyCellsAndPlaceholdersGiveMessages()
        {
            var validaciones = GestorValidaciones.GetInstance;
            // An empty CUIT gives no message, so this check leaves required values to other
            // checks.
            Assert.Equal("", validaciones.ValidarCUITPersona(new Dictionary<string, object> { { "CUIT", "" } }, "Persona humana"));
            // The placeholder "Elegir..." in the type field asks for a real selection before the
            // number is checked.
            Assert.Equal("Seleccionar un valor válido para el campo TipoDoc",
                validaciones.ValidarDOC(new Dictionary<string, object> { { "TipoDoc", "Elegir..." }, { "NroDoc", "12345678" } }));

            var pagos = new DataTable("Pagos");
            pagos.Columns.Add("Monto");
            pagos.Rows.Add("100");
            pagos.Rows.Add("");
            // The empty cell is skipped in the sum, so 100 plus an empty cell matches the total of
            // 100.
            Assert.Equal("", validaciones.ValidarTotalPorSumatoria(new Dictionary<string, object> { { "Total", "100" }, { "Pagos", pagos }, { "columna", "Monto" } }));
            var socios = new DataTable("Socios");
            socios.Columns.Add("Porcentaje");
            socios.Rows.Add("100");
            socios.Rows.Add("");
            // The percentage check also skips the empty cell, so 100 plus an empty cell passes.
            Assert.Equal("", validaciones.ValidarPorcentaje(new Dictionary<string, object> { { "Porcentaje", socios } }));

            // The subject says whether it has no CUIT: only one that has it must enter it.
            Func<string, string> sujeto = noPoseeCUIT => validaciones.ValidarSujetosVinculadosProductos_CUIT_Documento(new Dictionary<string, object> {
                { "Vinculo", "Cotitular" }, { "TipoPersona", "Persona física" }, { "Nacionalidad", "Argentina" }, { "PaisNac", "Argentina" }, { "CUIT", "" }, { "NoPoseeCUIT", noPoseeCUIT } });
            Assert.Equal("", sujeto("Si"));
            Assert.Equal("Debe ingresar un valor en CUIT.", sujeto("No"));
        }

        [Fact]
        public void SMVM_LatestEntryNotAfterTheDate()
        {
            // Get returns the latest entry dated on or before the given date. A date before every
            // entry gives 0.
            Assert.Equal(11300m, GestorSMVM.GetInstance.Get(new DateTime(2019, 1, 15)));
            Assert.Equal(0m, GestorSMVM.GetInstance.Get(new DateTime(2018, 1, 1)));
        }

        [Fact]
        public void ListasExternas_FilledFromTheService()
        {
            var cliente = new RSMServiceSoapClient();
            ResponseValidarUsuario usuario = cliente.ValidarUsuario("20123456786", "clave1", "1.0", false)[0];
            var header = new AuthenticationHeader { Token = usuario.Token };
            var listas = new Dictionary<string, List<ItemCustom>>();
            // The lists returned for the logged-in subject are stored by name, each with its
            // items.
            foreach (ResponseGetListas lista in cliente.GetListas(ref header, "1.0", usuario.IdSujeto))
                listas.Add(lista.Nombre, new List<ItemCustom>(lista.Items));
            HelperListasExternas.GetInstance.setListas(listas);

            // The third argument is a parent value. It is null for flat lists and a country for
            // Provincias, so a city of another country is not found.
            Assert.True(HelperListasExternas.GetInstance.ExistElement("Monedas", "USD", null));
            Assert.False(HelperListasExternas.GetInstance.ExistElement("Monedas", "EUR", null));
            Assert.True(HelperListasExternas.GetInstance.ExistElement("Provincias", "Córdoba", "Argentina"));
            Assert.False(HelperListasExternas.GetInstance.ExistElement("Provincias", "Montevideo", "Argentina"));
            // A list the service did not return fails with KeyNotFoundException from the name
            // lookup.
            Assert.Throws<KeyNotFoundException>(() => HelperListasExternas.GetInstance.ExistElement("Paises", "AR", null));
        }

        [Fact]
        public void Zip_RoundTrips()
        {
            string texto = "<Operacion><Nombre>Peña ñandú</Nombre></Operacion>";
            // Zip returns a string, and UnZip has to restore the text with its non-ASCII
            // characters.
            string comprimido = HelperOperaciones.Zip(texto);
            Assert.NotEqual(texto, comprimido);
            Assert.Equal(texto, HelperOperaciones.UnZip(comprimido));
        }

        [Fact]
        public void GetProxyInfo_ManualSetsTheConfiguredProxy_OtherValuesNone()
        {
            // DefaultWebProxy is a process-wide static, so it is saved here and restored in
            // finally to keep other tests unaffected.
            IWebProxy anterior = WebRequest.DefaultWebProxy;
            try
            {
                // With the test configuration's proxy setting, GetProxyInfo installs the
                // configured proxy as the default one.
                HelperOperaciones.GetInstance.GetProxyInfo();
                Assert.Equal(new Uri("http://127.0.0.1:3128/"), WebRequest.DefaultWebProxy.GetProxy(new Uri("http://servicio.example/")));
                // The value "Ninguno" clears the default proxy to null.
                using (new Ajuste("Proxy", "Ninguno"))
                    HelperOperaciones.GetInstance.GetProxyInfo();
                Assert.Null(WebRequest.DefaultWebProxy);
            }
            finally { WebRequest.DefaultWebProxy = anterior; }
        }
    }
}

/*
 * Validates an operation XML file against an XSD held as text, loads it into a DataSet shaped by
 * that schema, and collects readable error messages instead of throwing. ValidarSchema drives the
 * flow: it validates while loading, then runs the duplicate-element and required-field checks and
 * the conditional checks in HelperCondicionales. Next, GetFunciones reads rule strings from the
 * schema's annotations into the shared funciones and MinMax dictionaries, and AplicarFunciones
 * runs them per table and per row. Rule strings are parsed by splitting on '|', ',', '-', ':', '#'
 * and ';' and by stripping parentheses, and each check returns an empty string on success or a
 * Spanish message. The singleton also sets the process-wide web proxy from appSettings and packs
 * text with GZip and Base64. Because funciones is cleared and refilled on every ValidarSchema
 * call, validations on the one instance have to run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Data;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Configuration;
using System.Windows.Forms;
using System.Net;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Globalization;
using System.IO.Compression;
using SL;

namespace SRODesktop.Helper
{
    /// <summary>
    /// Sealed singleton whose two dictionaries carry the rules parsed by GetFunciones over to
    /// AplicarFunciones, so state lives between those calls.
    /// </summary>
    public sealed class HelperOperaciones
    {
        /// <summary>
        /// Created by the static field initializer when the type is first used, so GetInstance
        /// always returns this one object.
        /// </summary>
        static readonly HelperOperaciones _instance = new HelperOperaciones();

        /// <summary>
        /// Keyed by the name of each complex schema element that has at least one documentation
        /// entry with source "funcion". The value holds that markup, followed by "LuegoGuardado?…"
        /// entries built from valorMinimo, valorMaximo and ValidationExpression annotations on the
        /// element and its descendants. AplicarFunciones uses the key as a DataSet table name.
        /// </summary>
        private Dictionary<string, List<string>> funciones = new Dictionary<string, List<string>>();

        /// <summary>
        /// Maps the name of each repeating complex element (MaxOccurs above 1) to
        /// "MinOccurs|MaxOccurs": MinOccurs 0 and MaxOccurs 5 give "0|5", and an unbounded element
        /// stores decimal.MaxValue as its maximum. Two repeating elements with the same name make
        /// Add throw.
        /// </summary>
        private Dictionary<string, string> MinMax = new Dictionary<string, string>();

        /// <summary>
        /// Private, so the only instance is the one held in _instance.
        /// </summary>
        private HelperOperaciones()
        {
        }

        /// <summary>
        /// Returns the shared instance; callers get no state of their own.
        /// </summary>
        public static HelperOperaciones GetInstance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Obtiene un XML a partir de un archivo
        /// </summary>
        /// <param name="xmlFilePath">Path del archivo del que se obtendrá el XML</param>
        /// <returns></returns>
        /// <history>
        /// 2009-10-15  Creación
        /// </history>
        public string GetXML(string xmlFilePath)
        {
            // Encoding.Default depends on the platform, but the reader still honours a byte order
            // mark at the start of the file.
            StreamReader reader = new StreamReader(xmlFilePath, System.Text.Encoding.Default);
            string xml = reader.ReadToEnd();
            reader.Close();

            // Everything before the first "<Operacion" is dropped, including the XML declaration
            // and leading comments. If the text has no "<Operacion", IndexOf gives -1 and
            // Substring throws ArgumentOutOfRangeException.
            int pos0 = xml.IndexOf("<Operacion");
            xml = xml.Substring(pos0);
            // The root tag is rebuilt from the first '>' after it, so all its attributes are
            // removed, namespace declarations included. "<?xml ...?><Operacion xmlns="x"
            // a="1"><A/></Operacion>" becomes "<Operacion><A/></Operacion>".
            int pos1 = xml.IndexOf(">");
            xml = "<Operacion" + xml.Substring(pos1);

            // Trim removes whitespace left after the closing tag.
            return xml.Trim();
        }

        /// <summary>
        /// Valida el XML del archivo a cargar contra el XML Schema y aplica las funciones de validación definidas en el mismo
        /// </summary>
        /// <param name="xmlfilename">El xml a ser validado y del cual se extraerán los datos</param>
        /// <param name="xmlschema">XML Schema a utilizar en la validación</param>
        /// <returns>String indicando si fallo o no la carga</returns>
        /// <history>
        /// 2009-10-05  Creación
        /// </history>
        public string ValidarSchema(string xmlfilename, string xmlschema)
        {
            // Stays empty until ReadXmlSchema gives it the schema's tables, columns and
            // constraints.
            DataSet ds = new DataSet();
            // Opened before the try; the finally closes it after the validating reader.
            StreamReader reader = new StreamReader(xmlfilename, System.Text.Encoding.Default);

            XmlReaderSettings settings = new XmlReaderSettings();
            // XmlSchema.Read gets no handler, so a malformed schema throws here. This line and
            // XmlReader.Create run before the try, so such errors reach the caller instead of
            // coming back as a message.
            settings.Schemas.Add(XmlSchema.Read(new StringReader(xmlschema), null));
            settings.ValidationType = ValidationType.Schema;
            // With ValidationType.Schema and no ValidationEventHandler, the first validation error
            // throws XmlSchemaValidationException while the document loads, and the catch returns
            // its Message.
            XmlReader readxml = XmlReader.Create(reader, settings);

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(readxml);
                // OuterXml of the root leaves out the declaration and any comments before the root
                // element.
                string xmlDoc = doc.DocumentElement.OuterXml;

                // Also sets ds.Namespace to the schema's target namespace, which the namespace
                // rewrite below relies on.
                ds.ReadXmlSchema(new StringReader(xmlschema));

                // ReadXml maps elements into the schema's tables only when they carry its target
                // namespace, so the root tag, taken without the declaration and comments before
                // it, gets that namespace added. "<Operacion>" becomes
                // "<Operacion xmlns="ns">", and "<Operacion a="1">" becomes "<Operacion xmlns="ns"
                // a="1">".
                if (xmlDoc.StartsWith("<Operacion>"))
                {                      
                    xmlDoc = xmlDoc.Replace("<Operacion>", "<Operacion xmlns=\"" + ds.Namespace + "\">");
                }
                else
                { 
                    xmlDoc = xmlDoc.Replace("<Operacion ", "<Operacion xmlns=\"" + ds.Namespace + "\" "); 
                }                

                // Any ConstraintException or FormatException raised while filling the tables is
                // turned into a fixed message by the catch.
                ds.ReadXml(new StringReader(xmlDoc));

                //Agrego validacion para que no me acepte mas de un mismo campo en la misma fila de un xml
                CheckXMLFormat(ds, doc);

                // Runs before the conditional and annotated checks, so an empty required field or
                // a negative integer stops the run with its message, and no rule function is
                // applied.
                CheckRequireFields(ds);

                // The conditional checks receive the DataSet and the name of its first table; any
                // exception they throw is handled by the catch below.
                HelperCondicionales.GetInstance.CheckCondicionesPorXML(ds, ds.Tables[0].TableName);

                // Must come before AplicarFunciones, because it clears and refills funciones and
                // MinMax from this schema. A failure here, such as a repeated rule element name,
                // also ends in the catch.
                GetFunciones(xmlschema);

                // An empty string means no rule produced a message; otherwise each message ends
                // with a line break.
                return AplicarFunciones(ds);
            }
            catch (Exception ex)
            {
                // Types are compared exactly, so a subclass of ConstraintException or
                // FormatException falls through to its own Message.
                if (ex.GetType() == typeof(ConstraintException))
                {
                    return "Uno o varios de los elementos obligatorios según el esquema no esta presente en el xml.";
                }
                else if (ex.GetType() == typeof(FormatException))
                {
                    return "Uno o varios de los elementos que debían ser numéricos, no lo son.";
                }

                // Covers schema validation errors and the exceptions thrown by CheckXMLFormat and
                // CheckRequireFields, whose text is returned as it is.
                return ex.Message;
            }
            finally
            {
                // The validating reader is closed before the StreamReader it reads from.
                readxml.Close();
                reader.Close();
            }
        }

        /// <summary>
        /// Metodo que valida que no se repitan elementos dentro de un mismo nodo en el XML
        /// </summary>
        /// <param name="ds">Dataset con informacion validad del XML</param>
        /// <param name="doc">XMLDocument que representa el XML del SRO</param>
        /// <history>
        /// 2012-09-27 Creacion
        /// </history>
        private void CheckXMLFormat(DataSet ds, XmlDocument doc)
        {

            // For each table, every element in the loaded document that has that table's name is
            // checked for repeated children matching the table's columns.
            foreach (DataTable dt in ds.Tables)
            {
                // GetElementsByTagName searches the whole document, so a name used at several
                // depths is checked at each one.
                foreach (XmlNode docNode in doc.GetElementsByTagName(dt.TableName))
                {
                    foreach (DataColumn dc in dt.Columns)
                    {
                        // SelectNodes with a bare name looks only at direct child elements in no
                        // namespace. Columns mapped from attributes, or created for relations,
                        // match nothing and pass.
                        XmlNodeList nodes = docNode.SelectNodes(dc.ColumnName);
                        // A row element with two <Monto> children gives Count 2 and throws; one
                        // child or none passes.
                        if ((nodes != null) && (nodes.Count > 1))
                        {
                            throw new Exception("ERROR! Documento XML mal formado. Uno de los nodos " + dt.TableName + ", contiene mas de un elemento " + dc.ColumnName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Verifica si existen funciones de ValidationRule en el xml schema, si es así, solicita ejecutar
        /// las validaciones con los campos del row del datatable
        /// </summary>
        /// <param name="element">objeto XmlSchemaElement</param>       
        /// <history>
        /// 2009-10-05  Creación
        /// </history>
        private void VerificarCustomProperties(XmlSchemaObject element, IList<string> funcion)
        {
            // The catch only rethrows, so errors reach CargarElementoXML and then ValidarSchema
            // unchanged.
            try
            {
                //Levanto los customs properties
                ChequearCustomProperties(element as XmlSchemaElement, funcion);

                //De aqui en mas checkeo los hijos
                XmlSchemaComplexType ieType = (element as XmlSchemaElement).ElementSchemaType as XmlSchemaComplexType;
                // Simple-typed elements end the recursion once their own annotations have been
                // read.
                if (ieType != null)
                {
                    // Only sequence, choice or all content is walked; simple content has no child
                    // elements to visit.
                    if (ieType.ContentTypeParticle is XmlSchemaGroupBase)
                    {
                        // The content type particle also holds what an extension takes from its
                        // base, and nested sequences, choices and alls are walked through.
                        foreach (XmlSchemaObject se in HelperCondicionales.ElementosDe(ieType.ContentTypeParticle))
                        {
                            // Children add to the same list, so a grid's list gathers the entries
                            // of every descendant element in depth-first order.
                            VerificarCustomProperties(se, funcion);
                        }

                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Builds "LuegoGuardado?&lt;source&gt;:&lt;text&gt;|&lt;element name&gt;" entries: a
        /// valorMinimo entry with text "0" on element Monto gives
        /// "LuegoGuardado?valorMinimo:0|Monto". AplicarFunciones later splits on '|', so "Monto"
        /// becomes the only parameter, and ValidarLuegoGuardado sends the entry to valorMinimo.
        /// </summary>
        private void ChequearCustomProperties(XmlSchemaElement elem, IList<string> funcion)
        {
            //Verifico properties de validacion en la definicion del elemento
            if (elem.Annotation != null)
            {
                foreach (XmlSchemaObject o in elem.Annotation.Items)
                {
                    // Every annotation item must be a documentation entry; an appinfo item makes
                    // this cast throw InvalidCastException.
                    XmlSchemaDocumentation doc = (XmlSchemaDocumentation)o;
                    if (doc.Source == "valorMinimo")
                    {
                        //actualizar en todas las dlls donde es cambiado este codigo.
                        string elemento = doc.Markup[0].OuterXml;
                        string elementoSerializado = string.Format("LuegoGuardado?valorMinimo:{0}|{1}", elemento, elem.Name);
                        funcion.Add(elementoSerializado);
                    }

                    if (doc.Source == "valorMaximo")
                    {
                        //actualizar en todas las dlls donde es cambiado este codigo.
                        string elemento = doc.Markup[0].OuterXml;
                        string elementoSerializado = string.Format("LuegoGuardado?valorMaximo:{0}|{1}", elemento, elem.Name);
                        funcion.Add(elementoSerializado);
                    }

                    if (doc.Source == "ValidationExpression")
                    {
                        //actualizar en todas las dlls donde es cambiado este codigo
                        string elemento = doc.Markup[0].OuterXml;
                        //se modifican otros caracteres que van a generar problemas cuando en base del expresion regular se hace un split
                        if (!elemento.Contains("|"))
                        {
                            // Entries containing '|' are skipped because AplicarFunciones splits
                            // on it. A pattern writes "##" instead, which ValidationExpression
                            // turns back into '|', so "A##B" is tested as "A|B".
                            string elementoSerializado = string.Format("LuegoGuardado?ValidationExpression:{0}|{1}", elemento, elem.Name);
                            funcion.Add(elementoSerializado);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Valida el cumplimiento de los campos que no acepten valores nulos en el XML
        /// </summary>
        /// <param name="ds">DataSet del XML a procesar</param>
        /// <history>
        /// 2009-10-05  Creación
        /// </history>
        private void CheckRequireFields(DataSet ds)
        {
            // Throws on the first failure found, scanning tables, then rows, then columns, so only
            // one message comes back.
            foreach (DataTable dt in ds.Tables)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    foreach (DataColumn dc in dt.Columns)
                    {
                        // DBNull becomes "" through ToString, so a missing value and an empty text
                        // both fail a column that does not allow nulls.
                        if ((!dc.AllowDBNull) && (dr[dc].ToString() == ""))
                        {
                            throw new Exception("ERROR! El campo " + dc.ColumnName + " no puede estar vacío.");
                        }
                        // Empty values skip the sign checks below.
                        if (!String.IsNullOrEmpty(dr[dc].ToString()))
                        {
                            // Only Int32 and Int64 columns are checked for sign. A value of -5 in
                            // either throws, while decimal or double columns accept negatives
                            // here.
                            if ((dc.DataType == typeof(Int32)) && Int32.Parse(dr[dc].ToString()) < 0)
                            {
                                throw new Exception("ERROR! El campo " + dc.ColumnName + " no acepta valores negativos.");
                            }
                            if ((dc.DataType == typeof(Int64)) && Int64.Parse(dr[dc].ToString()) < 0)
                            {
                                throw new Exception("ERROR! El campo " + dc.ColumnName + " no acepta valores negativos.");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dividir en el complexType de la grilla todos los elementos que la componen y llamar a la funcion que los carga
        /// </summary>
        /// <param name="xmlschema"></param>
        private void GetFunciones(string xmlschema)
        {
            // Closed in the finally whether or not the schema compiles.
            StringReader sr = new StringReader(xmlschema);

            try
            {
                // Clearing first stops rules from an earlier schema from running against this
                // document.
                funciones.Clear();
                MinMax.Clear();
                // Compile fills in ElementSchemaType, which CargarElementoXML and
                // VerificarCustomProperties read; before compilation it is null.
                XmlSchemaSet xs = new XmlSchemaSet();
                xs.Add(XmlSchema.Read(sr, null));
                xs.Compile();
                XmlSchema schemaDocument = null;
                // Keeps the last schema the set enumerates; with the single schema read here, that
                // is the one used.
                foreach (XmlSchema schema in xs.Schemas())
                {
                    schemaDocument = schema;
                }
                // Only global elements start the walk; local elements are reached through their
                // parents' content.
                foreach (XmlSchemaObject element in schemaDocument.Elements.Values)
                {
                    CargarElementoXML(element, "", "");
                }
            }
            catch
            {
                // Rethrown to ValidarSchema, which returns the message.
                throw;
            }
            finally
            {
                sr.Close();
            }
        }

        /// <summary>
        /// Walks an element and, through its content particle, all its descendants, registering
        /// rules for each complex element that declares them.
        /// </summary>
        private void CargarElementoXML(XmlSchemaObject element, string IDPanel, string ValidationGroup)
        {
            try
            {
                // Simple-typed elements are skipped here, so "funcion" documentation on them is
                // not registered. Their custom annotations are read only by
                // VerificarCustomProperties, starting from a complex ancestor.
                XmlSchemaComplexType ieType = (element as XmlSchemaElement).ElementSchemaType as XmlSchemaComplexType;
                if (ieType != null)
                {
                    if (((XmlSchemaElement)element).Annotation != null)
                    {
                        List<string> elemento = new List<string>();

                        // Each item is cast to documentation, with the same rule as in
                        // ChequearCustomProperties: appinfo items throw.
                        foreach (XmlSchemaObject o in ((XmlSchemaElement)element).Annotation.Items)
                        {
                            XmlSchemaDocumentation doc = (XmlSchemaDocumentation)o;

                            if (doc.Source == "funcion")
                            {
                                elemento.Add(doc.Markup[0].OuterXml);
                            }
                        }
                        // valorMinimo, valorMaximo and ValidationExpression annotations are
                        // collected only under an element that already has a "funcion" entry.
                        // Without one, the walk still continues to its children but gathers
                        // nothing for this element.
                        if (elemento.Count > 0)
                        {
                            VerificarCustomProperties(element, elemento);

                            // Add throws ArgumentException when two complex elements with rules
                            // share a name, and that message ends the validation.
                            funciones.Add(((XmlSchemaElement)element).Name, elemento);
                        }
                    }
                    if (ieType.ContentTypeParticle is XmlSchemaGroupBase)
                    {
                        //Guardo el nombre de la Grilla MINMAX
                        if (((XmlSchemaElement)element).MaxOccurs > 1)
                        {
                            // MinOccurs 1 and MaxOccurs 10 store "1|10".
                            MinMax.Add(((XmlSchemaElement)element).Name, ((XmlSchemaElement)element).MinOccurs + "|" + ((XmlSchemaElement)element).MaxOccurs);
                        }

                        // Nested sequences and extension content are walked through
                        // HelperCondicionales.ElementosDe, as in VerificarCustomProperties.
                        foreach (XmlSchemaObject se in HelperCondicionales.ElementosDe(ieType.ContentTypeParticle))
                        {
                            CargarElementoXML(se, IDPanel, "");
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Checks that the combination of the named columns does not repeat across the rows of
        /// table dicFunc, returning one message that lists the repeated keys, or an empty string.
        /// AplicarFunciones calls it once per table for rules containing both "ValidacionEnGrilla"
        /// and "ValorUnivocoEnColumna".
        /// </summary>
        public string ValorUnivocoEnColumna(string[] funcioncompleta, string[] parameters, object[] parametros, string dicFunc, DataSet ds)
        {
            string mensajeError = string.Empty;
            List<string> universoValoresAValidar = new List<string>();
            List<string> elementosAValidar = new List<string>();

            // Blank parameters are ignored. "Grilla-Moneda" contributes "Moneda", the part after
            // the first '-', and "Moneda" alone is used as written.
            foreach (string param in parameters)
            {
                if (!string.IsNullOrEmpty(param.Trim()))
                {
                    if (param.Contains('-'))
                    {
                        elementosAValidar.Add(param.Split('-')[1].Trim());
                    }
                    else
                    {
                        elementosAValidar.Add(param.Trim());
                    }

                }

            }

            List<int> columnasIndex = new List<int>();

            // Indexes follow the table's column order, not the parameter order, and a name that is
            // not a column is dropped without notice.
            foreach (DataColumn col in ds.Tables[dicFunc].Columns)
            {
                foreach (string elm in elementosAValidar)
                {
                    if (col.ColumnName == elm)
                    {
                        columnasIndex.Add(ds.Tables[dicFunc].Columns.IndexOf(col));
                    }
                }
            }

            foreach (DataRow dr in ds.Tables[dicFunc].Rows)
            {
                string valorAValidar = string.Empty;
                foreach (int s in columnasIndex)
                {
                    // The key is the lowercased, trimmed values joined with '|' from the first
                    // non-empty one on. "USD " and "100" give "usd|100", so a later row with "usd"
                    // and "100" is its duplicate, and one with "usd1" and "00" is not.
                    valorAValidar += (valorAValidar.Length > 0 ? "|" : "") + dr[s].ToString().ToLower().Trim();
                }

                // Keys that are empty, or equal to "elegir..." after lowercasing, are not counted,
                // so unselected placeholder values never clash.
                if (!string.IsNullOrEmpty(valorAValidar.Trim()))
                {
                    if (valorAValidar.Trim() != "elegir...")
                    {
                        universoValoresAValidar.Add(valorAValidar.ToLower().Trim());
                    }
                }
            }

            // Groups identical keys; only groups of two or more rows are kept.
            var querylist = from n  in universoValoresAValidar
                            group n by n into group1
                            select new
                            {

                                Valor = group1.Key,
                                Count = group1.Count()
                            };

            // ToList evaluates the query once here, so the later Count and foreach work on the
            // same result.
            querylist = querylist.Where(l => l.Count > 1).ToList();

            if (querylist.Count() > 0)
            {
                string elementoAValidar = string.Empty;
                string elementoRepetido = string.Empty;
                // Field and value lists get a leading space per item. With columns Moneda and
                // Monto and rows ("USD","100") and ("usd","100"), the message reads "Los valores
                // ingresados:  usd|100, en los campos:  Moneda Monto, deben ser únicos."
                foreach (string s in elementosAValidar)
                {
                    elementoAValidar = elementoAValidar + " " + s;
                }

                foreach (var s in querylist)
                {
                    elementoRepetido = elementoRepetido + " " + s.Valor;
                }

                // The singular form depends on how many names were given, not on how many columns
                // matched.
                if (elementosAValidar.Count == 1)
                {
                    mensajeError = mensajeError + "El valor: " + elementoRepetido + ", del campo:" + elementoAValidar + ", debe ser único.";
                }
                else
                {
                    mensajeError = mensajeError + "Los valores ingresados: " + elementoRepetido + ", en los campos: " + elementoAValidar + ", deben ser únicos.";
                }
            }

            return mensajeError;

        }

        /// <summary>
        /// For each row of a count table, compares the number in a column with how many rows of
        /// another table pass the rule's filters. parameters[0] names the count column, [1] the
        /// table whose rows are counted and [2] the table holding the counts; each may be written
        /// "X-Y", and then Y is used.
        /// </summary>
        public string ValidarCantidadTablaSegunFiltro(string[] funcioncompleta, string[] parameters, object[] parametros, DataSet ds)
        {
            string MensajeRetorno = "";

            // Filters are the text after the first ':' of the rule, split on '-':
            // "…:*Tipo:(A)-*Clase:(B)" gives "*Tipo:(A)" and "*Clase:(B)". Without a ':', IndexOf
            // gives -1 and the whole rule text is split.
            List<string> valoresComparar = funcioncompleta[0].Substring(funcioncompleta[0].IndexOf(':') + 1).Split('-').ToList();  //Extraigo los valores

            //Extraigo el valor del "Label" que tengo que verificar que existe en la otra tabla
            string tabla_verificar = string.Empty;
            if (parameters[0].Trim().Contains('-'))
            {
                tabla_verificar = parameters[0].Split('-')[1].Trim();
            }
            else
            {
                tabla_verificar = parameters[0].Trim();
            }

            //Extraigo el valor del "Label" que tengo que verificar qque existe en la otra tabla
            string tabla_donde_verificar = string.Empty;
            string Cantidad_A_Cumplir_Sobre_Xml = string.Empty;

            if (parameters[1].Trim().Contains('-'))
            {
                tabla_donde_verificar = parameters[1].Split('-')[1].Trim();
            }
            else
            {
                tabla_donde_verificar = parameters[1].Trim();
            }

            if (parameters[2].Trim().Contains('-'))
            {
                Cantidad_A_Cumplir_Sobre_Xml = parameters[2].Split('-')[1].Trim();
            }
            else
            {
                Cantidad_A_Cumplir_Sobre_Xml = parameters[2].Trim();
            }

            // A table name missing from the DataSet gives null, and the loops below then throw;
            // AplicarFunciones returns that exception's text as its only message.
            DataTable Tabla_Datos_Donde_Se_Verifica = ds.Tables[tabla_donde_verificar];

            DataTable Tabla_Cantidad_A_Cumplir = ds.Tables[Cantidad_A_Cumplir_Sobre_Xml];

            foreach (DataRow dr in Tabla_Cantidad_A_Cumplir.Rows)
            {
                // Convert.ToInt32 throws on DBNull or on non-numeric text.
                int valor_numerico = Convert.ToInt32(dr[tabla_verificar]);

                // A zero count adds its own message and is still compared below, so it also fails
                // whenever some row passes the filters.
                if (valor_numerico == 0)
                    MensajeRetorno = MensajeRetorno + " El campo [" + tabla_verificar + "] de la tabla [" + Tabla_Cantidad_A_Cumplir.TableName
                        + "] no debe tener como valor 0.";

                int cantidadEncontradas = 0;
                // The count restarts for each count row, so every count row is compared with the
                // same filtered total over the whole table.
                foreach (DataRow row in Tabla_Datos_Donde_Se_Verifica.Rows)
                {
                    foreach (string valorexcl in valoresComparar)//aplica el filtro para que de foir true lo cuente
                    {
                        // A filter needs '*', ':', '(' and ')'; "*Tipo:(A)" reads column "Tipo"
                        // and value "A", compared exactly with the cell text. Tokens without those
                        // marks are ignored.
                        if (valorexcl.Contains('*') && valorexcl.Contains(':') && (valorexcl.Contains('(') && valorexcl.Contains(')')))
                        {
                            string elemento = valorexcl.Replace('*', ' ').Trim().Split(':')[0];
                            string valor = valorexcl.Split('(')[1].Replace(')', ' ').Trim();
                            if (row[elemento].ToString() == valor)
                            {
                                // A row is counted once per filter it matches, so a row with Tipo
                                // A and Clase B adds 2 under the two filters above.
                                cantidadEncontradas++;
                            }
                        }
                    }
                }

                // A count of 3 with two matching rows gives the mismatch message; a count of 2
                // passes.
                if (cantidadEncontradas != valor_numerico)
                {
                    MensajeRetorno = MensajeRetorno + " El campo [" + tabla_verificar + "] de la tabla [" + Tabla_Cantidad_A_Cumplir.TableName +
                        "] no coincide con los datos cargados en la tabla [" + Tabla_Datos_Donde_Se_Verifica.TableName + "].";

                }
            }

            return MensajeRetorno;
        }

        /// <summary>
        /// For each row of table parameters[1], compares the number in column parameters[2] with
        /// the count of rows in table parameters[0] whose column parameters[3] holds the same
        /// identifier. Names are used as given, without the "X-Y" form.
        /// </summary>
        public string ValidarCantidadRelacion(string[] funcioncompleta, string[] parameters, object[] parametros, DataSet ds)
        {
            string MensajeRetorno = string.Empty;

            DataTable Tabla_Datos_Donde_Se_Verifica = ds.Tables[parameters[0].Trim()];

            DataTable Tabla_Cantidad_A_Cumplir = ds.Tables[parameters[1].Trim()];

            string campoCantidadEsperada = parameters[2].Trim();

            string campoIdProducto = parameters[3].Trim();//Codigo_de_actividadX88X

            int cantidadEsperada;
            int cantidadCalculada;

            foreach (DataRow dr in Tabla_Cantidad_A_Cumplir.Rows)
            {
                // IndexOf gives -1 for a missing column, and ItemArray[-1] then throws.
                cantidadEsperada = Convert.ToInt32(dr.ItemArray[Tabla_Cantidad_A_Cumplir.Columns.IndexOf(campoCantidadEsperada)]);

                string Identificacion_del_producto_Valor = dr.ItemArray[Tabla_Cantidad_A_Cumplir.Columns.IndexOf(campoIdProducto)].ToString();

                // A detail value with '-' is compared by its lowercased, trimmed text before the
                // first '-', so "P01 - Bonos" gives "p01" and matches a header "P01". A value
                // without '-' is compared as written, so "P01" does not match the lowercased
                // "p01".
                cantidadCalculada = (from myRow in Tabla_Datos_Donde_Se_Verifica.Rows.Cast<DataRow>()
                                      where (myRow[campoIdProducto].ToString().Contains('-') ? myRow[campoIdProducto]
                                          .ToString().Substring(0, ((string)myRow[campoIdProducto]).IndexOf('-')).ToLower()
                                          .Trim() : myRow[campoIdProducto].ToString()) == Identificacion_del_producto_Valor.ToLower().Trim()
                                      select myRow).Count();

                // One message per header row whose count differs; the messages are concatenated,
                // each ending in ". ".
                if (cantidadEsperada != cantidadCalculada)
                {
                    MensajeRetorno = MensajeRetorno + "En la sección "+ parameters[1].Trim() + " para el registro identificado con " + Identificacion_del_producto_Valor + ", el valor ingresado en el campo "+ parameters[2].Trim() +" no coincide con lo cargado en la sección "+parameters[0].Trim()+". ";
                }

            }

            return MensajeRetorno;
        }

        /// <summary>
        /// Sums column parameters[2] over table parameters[0] and column parameters[3] over table
        /// parameters[1], and reports when the totals differ. Rows of 100 and 250 pass against a
        /// single 350 and fail against 300.
        /// </summary>
        public string ValidarSumaIngresadaEnCampoPorSumaFilasEnTabla(string[] funcioncompleta, string[] parameters, object[] parametros, DataSet ds)
        {
            string MensajeRetorno = string.Empty;

            DataTable Tabla_Datos_Donde_Se_Verifica = ds.Tables[parameters[0].Trim()];

            DataTable Tabla_Cantidad_A_Cumplir = ds.Tables[parameters[1].Trim()];

            string campoValorIngresado = parameters[2].Trim();//VALOR_NOMINAL_POR_TITULO88X
            string campoSumatoria = parameters[3].Trim();//Monto_de_cada_pago88X

            long rowSum = 0;
            long columnValue = 0;

            // Convert.ToInt64 rounds decimal values to the nearest integer with ties to even (12.5
            // gives 12), and throws on DBNull or on text that is not an integer.
            foreach (DataRow row in Tabla_Datos_Donde_Se_Verifica.Rows)
            {
                rowSum = rowSum + Convert.ToInt64(row[campoValorIngresado]);
            }

            foreach (DataRow row in Tabla_Cantidad_A_Cumplir.Rows)
            {
                columnValue = columnValue + Convert.ToInt64(row[campoSumatoria]);
            }

            // The totals are compared once for the whole tables, so the result does not depend on
            // which row AplicarFunciones is on.
            if (rowSum != columnValue)
            {
                MensajeRetorno = MensajeRetorno + "El valor ingresado en el campo " + campoSumatoria + " no coincide con la sumatoria del campo " + campoValorIngresado + " de la sección " + Tabla_Datos_Donde_Se_Verifica + ". ";
            }

            return MensajeRetorno;
        }

        /// <summary>
        /// Checks that each row of table parameters[2] has, in column parameters[0], a value that
        /// also appears in that column of table parameters[1]. Each name may be written "X-Y", and
        /// then Y is used.
        /// </summary>
        public string ValidarExistenciaCampoTabla(string[] funcioncompleta, string[] parameters, object[] parametros, DataSet ds)
        {
            string MensajeRetorno = string.Empty;

            //Extraigo el valor del "Label" que tengo que verificar que existe en la otra tabla
            string Label_hay_que_verificar = string.Empty;

            if (parameters[0].Trim().Contains('-'))
            {
                Label_hay_que_verificar = parameters[0].Split('-')[1].Trim();
            }
            else
            {
                Label_hay_que_verificar = parameters[0].Trim();
            }

            //Extraigo el valor del "Label" que tengo que verificar qque existe en la otra tabla
            string tabla_donde_verificar = string.Empty;
            string tabla_para_validar = string.Empty;

            if (parameters[1].Trim().Contains('-'))
            {
                tabla_donde_verificar = parameters[1].Split('-')[1].Trim();
            }
            else
            {
                tabla_donde_verificar = parameters[1].Trim();
            }

            if (parameters[2].Trim().Contains('-'))
            {
                tabla_para_validar = parameters[2].Split('-')[1].Trim();
            }
            else
            {
                tabla_para_validar = parameters[2].Trim();
            }

            // Both tables must exist; a name missing from the DataSet gives null, and the loops
            // below throw.
            DataTable Tabla_Datos_Donde_Se_Verifica = ds.Tables[tabla_donde_verificar];

            DataTable Tabla_Datos_Para_Validar = ds.Tables[tabla_para_validar];

            // Reset after each checked row, so one row's match does not carry over to the next.
            bool encontrada = false;

            //validacion de nulos
            foreach (DataRow dr in Tabla_Datos_Para_Validar.Rows)
            {
                if (dr[Label_hay_que_verificar] == null)
                {
                    MensajeRetorno = "La tabla " + Tabla_Datos_Para_Validar.TableName +
                        " tiene valores nulos en el campo " + Label_hay_que_verificar + ".";
                }
                else
                {
                    string Texto_Verificar = string.Empty;

                    // "AR - Argentina" is reduced to "ar", its lowercased text before the first
                    // '-'. A value without '-' is kept as written, not lowercased.
                    if (dr[Label_hay_que_verificar].ToString().Contains('-'))
                    {
                        Texto_Verificar = dr[Label_hay_que_verificar].ToString().Substring(0, ((string)dr[Label_hay_que_verificar]).IndexOf('-')).ToLower().Trim();
                    }
                    else
                    {
                        Texto_Verificar = dr[Label_hay_que_verificar].ToString();
                    }

                    // Searched values are lowercased and trimmed, so "AR " and "ar" both match
                    // "ar"; any single match is enough.
                    foreach (DataRow row in Tabla_Datos_Donde_Se_Verifica.Rows)
                    {
                        string txt = row[Label_hay_que_verificar].ToString().ToLower().Trim();


                        //agrego validacion que compara si el valor es igual
                        if (txt.Trim() == Texto_Verificar)
                        {
                            encontrada = true;
                        }
                    }

                    // One message is appended for each value not found.
                    if (!encontrada)
                    {
                        MensajeRetorno = MensajeRetorno + "En la grilla " + Tabla_Datos_Para_Validar.TableName + " el valor " + Texto_Verificar +
                            " en el campo " + Label_hay_que_verificar + " no se encuentra dentro de la tabla " + Tabla_Datos_Donde_Se_Verifica.TableName + ". ";
                    }

                    //seteo el valor para la proxima vuelta
                    encontrada = false;
                }
            }

            return MensajeRetorno;
        }

        /// <summary>
        /// Works like ValidarExistenciaCampoTabla, but a searched row counts only if it also passes
        /// at least one of the rule's "*Columna:(Valor)" filters, taken from the text after the
        /// first ':' and split on '-'.
        /// </summary>
        public string ValidarExistenciaCampoTablaConFiltros(string[] funcioncompleta, string[] parameters, object[] parametros, DataSet ds)
        {
            string MensajeRetorno = string.Empty;

            List<string> valoresComparar = funcioncompleta[0].Substring(funcioncompleta[0].IndexOf(':') + 1).Split('-').ToList();  //Extraigo los valores

            //Extraigo el valor del "Label" que tengo que verificar que existe en la otra tabla
            string Label_hay_que_verificar = string.Empty;

            if (parameters[0].Trim().Contains('-'))
            {
                Label_hay_que_verificar = parameters[0].Split('-')[1].Trim();
            }
            else
            {
                Label_hay_que_verificar = parameters[0].Trim();
            }

            //Extraigo el valor del "Label" que tengo que verificar qque existe en la otra tabla
            string tabla_donde_verificar = string.Empty;
            string tabla_para_validar = string.Empty;

            if (parameters[1].Trim().Contains('-'))
            {
                tabla_donde_verificar = parameters[1].Split('-')[1].Trim();
            }
            else
            {
                tabla_donde_verificar = parameters[1].Trim();
            }

            if (parameters[2].Trim().Contains('-'))
            {
                tabla_para_validar = parameters[2].Split('-')[1].Trim();
            }
            else
            {
                tabla_para_validar = parameters[2].Trim();
            }

            DataTable Tabla_Datos_Donde_Se_Verifica = ds.Tables[tabla_donde_verificar];

            DataTable Tabla_Datos_Para_Validar = ds.Tables[tabla_para_validar];

            bool encontrada = false;

            //validacion de nulos
            foreach (DataRow dr in Tabla_Datos_Para_Validar.Rows)
            {
                if (dr[Label_hay_que_verificar] == null)
                {
                    MensajeRetorno = "La tabla " + Tabla_Datos_Para_Validar.TableName + " tiene valores nulos en el campo " + Label_hay_que_verificar + ".";
                }
                else
                {
                    // Always cut at the first '-': every checked value must contain one, or
                    // Substring gets a length of -1 and throws.
                    string Texto_Verificar = dr[Label_hay_que_verificar].ToString().Substring(0, ((string)dr[Label_hay_que_verificar]).IndexOf('-')).ToLower().Trim();

                    foreach (DataRow row in Tabla_Datos_Donde_Se_Verifica.Rows)
                    {
                        string txt = row[Label_hay_que_verificar].ToString().ToLower().Trim();
                        // Set per searched row; a row that passes no filter cannot match, even
                        // when its text is equal.
                        bool datosValidarConFiltro = false;

                        // "*Estado:(Activo)" requires the searched row's Estado to equal "Activo"
                        // exactly.
                        foreach (string valorexcl in valoresComparar)
                        {
                            if (valorexcl.Contains('*') && valorexcl.Contains(':') && (valorexcl.Contains('(') && valorexcl.Contains(')')))
                            {
                                string elemento = valorexcl.Replace('*', ' ').Trim().Split(':')[0];
                                string valor = valorexcl.Split('(')[1].Replace(')', ' ').Trim();
                                if (row[elemento].ToString() == valor)
                                {
                                    datosValidarConFiltro = true;
                                }
                            }
                        }

                        //agrego validacion que compara si el valor es igual
                        if (datosValidarConFiltro && txt.Trim() == Texto_Verificar)
                        {
                            encontrada = true;
                        }
                    }

                    // One message per checked value with no filtered match.
                    if (!encontrada)
                    {
                        MensajeRetorno = MensajeRetorno + "En la grilla " + Tabla_Datos_Para_Validar.TableName + " el valor " + Texto_Verificar +
                            " en el campo " + Label_hay_que_verificar + " no se encuentra dentro de la tabla " + Tabla_Datos_Donde_Se_Verifica.TableName + ". ";
                    }

                    //seteo el valor para la proxima vuelta
                    encontrada = false;
                }
            }

            return MensajeRetorno;
        }

        /// <summary>
        /// Reads "Grilla-Columna:(v1,v2)" from the parameter text and requires at least one row of
        /// Grilla whose Columna, lowercased and trimmed, equals one of the values.
        /// </summary>
        public string ValidarExistenciaMinimamenteUnValorEnGrilla(string[] funcioncompleta, string[] parameters, object[] parametros, DataSet ds)
        {
            string MensajeRetorno = string.Empty;

            // funcioncompleta[1] is the whole text after the first '|', so the comma-split
            // parameters array is not used here.
            string grilla_donde_verificar = funcioncompleta[1].Split('-')[0].Trim();
            DataTable Tabla_Datos_Para_Validar = ds.Tables[grilla_donde_verificar];
            string nombreElementoValidar = funcioncompleta[1].Split('-')[1].Split(':')[0].Trim();
            // "Grilla-Tipo:(A,B)" gives the values "a" and "b". Values are not trimmed one by one,
            // so "(A, B)" yields " b", which no trimmed cell can equal.
            string[] valoresAValidar = funcioncompleta[1].Split('-')[1].Split(':')[1].Replace('(', ' ').Replace(')', ' ').Trim().ToLower().Split(',');

            bool encontrada = false;

            // Every row is visited even after a match; any match sets the flag.
            foreach (DataRow dr in Tabla_Datos_Para_Validar.Rows)
            {
                foreach (string s in valoresAValidar)
                {
                    if (dr[nombreElementoValidar].ToString().ToLower().Trim() == s)
                    {
                        encontrada = true;
                    }
                }
            }
            if (!encontrada)
            {
                // The values are listed as " a, b" once the trailing comma is removed.
                string textoEn3 = string.Empty;
                foreach (string s in valoresAValidar)
                {
                    textoEn3 = textoEn3 + " " + s + ",";
                }

                textoEn3 = textoEn3.TrimEnd(',');

                MensajeRetorno = MensajeRetorno + "En la grilla " + grilla_donde_verificar + " en la columna " + nombreElementoValidar + " debe registrar una fila como mínimo con los valores:" + textoEn3 + ". ";


            }

            return MensajeRetorno;
        }

        /// <summary>
        /// Same parsing as ValidarExistenciaMinimamenteUnValorEnGrilla, but exactly one matching
        /// row is required; zero rows and two or more rows give different messages.
        /// </summary>
        public string ValidarExistenciaUnicamenteUnValorEnGrilla(string[] funcioncompleta, string[] parameters, object[] parametros, DataSet ds)
        {
            string MensajeRetorno = string.Empty;

            string grilla_donde_verificar = funcioncompleta[1].Split('-')[0].Trim();
            DataTable Tabla_Datos_Para_Validar = ds.Tables[grilla_donde_verificar];
            string nombreElementoValidar = funcioncompleta[1].Split('-')[1].Split(':')[0].Trim();
            string[] valoresAValidar = funcioncompleta[1].Split('-')[1].Split(':')[1].Replace('(', ' ').Replace(')', ' ').Trim().ToLower().Split(',');

            // Counts matching rows; a value listed twice counts the same row twice.
            int counter = 0;

            foreach (DataRow dr in Tabla_Datos_Para_Validar.Rows)
            {
                foreach (string s in valoresAValidar)
                {
                    if (dr[nombreElementoValidar].ToString().ToLower().Trim() == s)
                    {
                        counter++;
                    }
                }
            }

            // Returns at once so the "solamente una fila" message is not added as well.
            if (counter == 0)
            {
                string textoEn3 = string.Empty;
                foreach (string s in valoresAValidar)
                {
                    textoEn3 = textoEn3 + " " + s + ",";
                }

                textoEn3 = textoEn3.TrimEnd(',');

                MensajeRetorno = MensajeRetorno + "En la grilla " + grilla_donde_verificar + " en la columna " + nombreElementoValidar + " debe registrar una fila con :" + textoEn3;
                return MensajeRetorno;
            }

            // Two rows with "A" against the values (A,B) give counter 2 and the "solamente una
            // fila" message.
            if (counter != 1)
            {
                string textoEnUno = string.Empty;

                foreach (string s in valoresAValidar)
                {
                    textoEnUno = textoEnUno + " " + s + ",";
                }

                textoEnUno = textoEnUno.TrimEnd(',');

                MensajeRetorno = MensajeRetorno + "En la grilla " + grilla_donde_verificar + " en la columna " + nombreElementoValidar + " debe registrar solamente una fila con :" + textoEnUno;
            }

            return MensajeRetorno;
        }

        /// <summary>
        /// Reads two amount columns from the first row of table parameters[0]. When a filter
        /// "*Columna:(Valor)" matches that row, both amounts must be equal.
        /// </summary>
        public string ValidarMontosSegunTipoMoneda(string[] funcioncompleta, string[] parameters, object[] parametros, DataSet ds)
        {
            string MensajeRetorno = string.Empty;

            // Filters are the text after the first ':' of the rule split on '-', as in
            // ValidarCantidadTablaSegunFiltro.
            List<string> valoresComparar = funcioncompleta[0].Substring(funcioncompleta[0].IndexOf(':') + 1).Split('-').ToList();  //Extraigo los valores

            //Extraigo el nombre del "Label" que tengo qque ir a parar
            DataTable Tabla_Datos_Donde_Se_Verifica = ds.Tables[parameters[0].Trim()];

            //Extraigo el nombre de los "Label" que contienen los montos a comparar
            string elementoAComparar1 = string.Empty;
            string elementoAComparar2 = string.Empty;

            if (parameters[1].Trim().Contains('-'))
            {
                elementoAComparar1 = parameters[1].Split('-')[1].Trim();
            }
            else
            {
                elementoAComparar1 = parameters[1].Trim();
            }

            if (parameters[2].Trim().Contains('-'))
            {
                elementoAComparar2 = parameters[2].Split('-')[1].Trim();
            }
            else
            {
                elementoAComparar2 = parameters[2].Trim();
            }

            // Only the first row is read; an empty table makes Rows[0] throw.
            string valorf1 = Tabla_Datos_Donde_Se_Verifica.Rows[0][elementoAComparar1].ToString();

            string valorf2 = Tabla_Datos_Donde_Se_Verifica.Rows[0][elementoAComparar2].ToString();

            // long.TryParse accepts only integers, so "1500.50" or an empty value becomes -1; a
            // real amount of -1 is treated the same way.
            long valorf1Numero = -1;
            if (!long.TryParse(valorf1, out valorf1Numero)) valorf1Numero = -1;

            long valorf2Numero = -1;
            if (!long.TryParse(valorf2, out valorf2Numero)) valorf2Numero = -1;

            // The general error is added regardless of the filters. When both amounts failed to
            // parse, both are -1 and the equality check below passes.
            if (valorf1Numero == -1 || valorf2Numero == -1)
            {
                MensajeRetorno = MensajeRetorno + "Error en montos cargados.";
            }

            foreach (string s in valoresComparar) //aplica el filtro para que de foir true realice la comparacion
            {
                if (s.Contains('*') && s.Contains(':') && (s.Contains('(') && s.Contains(')')))
                {
                    string elemento = s.Replace('*', ' ').Trim().Split(':')[0];
                    string valor = s.Split('(')[1].Replace(')', ' ').Trim();
                    string valorCampo = Tabla_Datos_Donde_Se_Verifica.Rows[0][elemento].ToString();

                    // With filter "*Moneda:(ARS)", Moneda "ARS" and amounts 100 and 120, the
                    // message is added; with Moneda "USD", nothing is compared.
                    if (valorCampo == valor)
                    {
                        if (valorf1Numero != valorf2Numero)
                        {
                            MensajeRetorno = MensajeRetorno + "Al elegir en el campo [" + elemento + "] el valor [" + valor + "], los montos de los campos [" + elementoAComparar1 + "] y [" + elementoAComparar2 + "] deben ser iguales.";
                        }
                    }
                }
            }

            return MensajeRetorno;
        }

        /// <summary>
        /// The rule text after '|' has the form "Tabla-Elemento#ddMMyyyy": "Datos-Fecha#01012000"
        /// reads table Datos, column Fecha and the minimum date 1 January 2000.
        /// </summary>
        public string ValidarFechaMinima(string[] funcioncompleta, string[] parameters, object[] parametros, DataSet ds)
        {
            string MensajeRetorno = string.Empty;
            string nombreTabla = funcioncompleta[1].Split('-')[0];
            string nombreElemento = funcioncompleta[1].Split('#')[0].Split('-')[1];
            string strFecha = funcioncompleta[1].Split('#')[1];

            DateTime fechaMinimaAValidar;
            // The date must be exactly eight digits in day, month, year order; anything else
            // returns a parameter error before any data is read.
            if (!DateTime.TryParseExact(strFecha, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out fechaMinimaAValidar))
            {
                return "La función de Validación Fecha Mínima posee parámetros incorrectos.";
            }

            // Only the first row of the table is checked.
            string valor = ds.Tables[nombreTabla].Rows[0][nombreElemento].ToString();
            // The cell text is parsed with the current culture; an empty or unparseable value
            // throws FormatException.
            DateTime fechaAValidar = Convert.ToDateTime(valor);
            // The comparison is strict, so a value equal to the minimum passes.
            if (fechaAValidar < fechaMinimaAValidar)
            {
                MensajeRetorno += string.Format("El valor ingresado en el campo [{0}] debe ser mayor que {1}", FormatearLabel(nombreElemento), fechaMinimaAValidar.ToShortDateString());
            }

            return MensajeRetorno;
        }

        /// <summary>
        /// The rule text after '|' is "Elemento#Lista" or "Elemento#Lista#Respaldo". Every
        /// non-empty cell of Elemento, in any table, is checked against Lista through
        /// HelperListasExternas.
        /// </summary>
        public string ValidarLista(string[] funcioncompleta, string[] parameters, object[] parametros, DataSet ds)
        {
            string MensajeRetorno = string.Empty;
            string nombreElemento = funcioncompleta[1].Split('#')[0];//Codigo_de_producto
            string nombreLista = funcioncompleta[1].Split('#')[1];//Codigo_de_producto;Codigo_de_operaci_den

            string nombreElementoRespaldo = string.Empty;
            // The backup column is optional; when it is absent, an empty string is passed in its
            // place.
            if (funcioncompleta[1].Split('#').Count() > 2)
            {
                nombreElementoRespaldo = funcioncompleta[1].Split('#')[2];
            }

            // Rows come from every table that has the column, not only from the key table.
            IList<DataRow> erroresLista = ObtenerFilas(ds, nombreElemento);
            foreach (var fila in erroresLista)
            {
                string valor = fila[nombreElemento].ToString();
                string respaldo = string.IsNullOrEmpty(nombreElementoRespaldo) ? string.Empty : fila[nombreElementoRespaldo].ToString();

                if (!HelperListasExternas.GetInstance.ExistElement(nombreLista, valor, respaldo))
                {
                    // One message per rejected value, concatenated with no separator.
                    MensajeRetorno += string.Format("El elemento <{0}> no es válido. El valor '{1}' es incorrecto - Verifique los valores permitidos en la lista [{2}].", FormatearLabel(nombreElemento), valor, nombreLista);
                }
            }

            return MensajeRetorno;
        }

        /// <summary>
        /// The rule text after '|' is "Elem:(Val)#Grilla-Columna:(v1,v2)". When the first value
        /// found for Elem equals Val, Grilla must have exactly one row whose Columna matches one of
        /// the values.
        /// </summary>
        public string ValidarExistenciaCondicionalUnicamenteUnValorEnGrilla(string[] funcioncompleta, string[] parameters, object[] parametros, DataSet datos)
        {
            string MensajeRetorno = string.Empty;
            // Splitting on '-' first means Elem, Val and Grilla must not contain '-'.
            // "Tipo:(Alta)#Clientes-Rol:(Titular)" gives "Tipo:(Alta)#Clientes" here.
            string parametro = funcioncompleta[1].Split('-')[0].Trim();

            string elementoConsulta = parametro.Split('#')[0].Trim().Split(':')[0].Trim();
            string valorConsulta = parametro.Split('#')[0].Trim().Split(':')[1].Trim().Replace('(', ' ').Replace(')', ' ').Trim();
            // What remains after '#' is the grid name, "Clientes" in the example above.
            parametro = parametro.Split('#')[1].Trim();

            // Reads the first row of the first table that has that column. With no such column the
            // result is null, which never equals Val, so the rule passes.
            string valorElemento = ObtenerValorElemento(datos, elementoConsulta);

            if (valorElemento == valorConsulta)
            {
                DataTable Tabla_Datos_Para_Validar = datos.Tables[parametro];
                string nombreElementoValidar = funcioncompleta[1].Split('-')[1].Split(':')[0].Trim();
                // Parsed as in ValidarExistenciaMinimamenteUnValorEnGrilla: "(Titular)" gives
                // "titular", and cells are lowercased and trimmed before comparing.
                string[] valoresAValidar = funcioncompleta[1].Split('-')[1].Split(':')[1].Replace('(', ' ').Replace(')', ' ').Trim().ToLower().Split(',');

                int counter = 0;

                foreach (DataRow dr in Tabla_Datos_Para_Validar.Rows)
                {
                    foreach (string s in valoresAValidar)
                    {
                        if (dr[nombreElementoValidar].ToString().ToLower().Trim() == s)
                        {
                            counter++;
                        }
                    }
                }
                // Zero matches return at once, so only one of the two messages is added.
                if (counter == 0)
                {
                    string textoEn3 = string.Empty;
                    foreach (string s in valoresAValidar)
                    {
                        textoEn3 = textoEn3 + " " + s + ",";
                    }

                    textoEn3 = textoEn3.TrimEnd(',');

                    MensajeRetorno += string.Format("En la grilla {0} en la columna {1} debe registrar una fila con :{2}", FormatearLabel(parametro), FormatearLabel(nombreElementoValidar), textoEn3);
                    return MensajeRetorno;
                }
                // Two or more matches give the "solamente una fila" message.
                if (counter != 1)
                {
                    string textoEn1 = string.Empty;

                    foreach (string s in valoresAValidar)
                    {
                        textoEn1 = textoEn1 + " " + s + ",";
                    }

                    textoEn1 = textoEn1.TrimEnd(',');

                    MensajeRetorno += string.Format("En la grilla {0} en la columna {1} debe registrar solamente una fila con :{2}", FormatearLabel(parametro), FormatearLabel(nombreElementoValidar), textoEn1);
                }
            }

            return MensajeRetorno;
        }

        /// <summary>
        /// Same parsing and condition as ValidarExistenciaCondicionalUnicamenteUnValorEnGrilla, but
        /// it only requires at least one matching row; any count above zero passes.
        /// </summary>
        public string ValidarExistenciaCondicionalMinimamenteUnValorEnGrilla(string[] funcioncompleta, string[] parameters, object[] parametros, DataSet datos)
        {
            string MensajeRetorno = string.Empty;
            string parametro = funcioncompleta[1].Split('-')[0].Trim();

            string elementoConsulta = parametro.Split('#')[0].Trim().Split(':')[0].Trim();
            string valorConsulta = parametro.Split('#')[0].Trim().Split(':')[1].Trim().Replace('(', ' ').Replace(')', ' ').Trim();
            parametro = parametro.Split('#')[1].Trim();

            string valorElemento = ObtenerValorElemento(datos, elementoConsulta);

            if (valorElemento == valorConsulta)
            {
                DataTable Tabla_Datos_Para_Validar = datos.Tables[parametro];
                string nombreElementoValidar = funcioncompleta[1].Split('-')[1].Split(':')[0].Trim();
                string[] valoresAValidar = funcioncompleta[1].Split('-')[1].Split(':')[1].Replace('(', ' ').Replace(')', ' ').Trim().ToLower().Split(',');

                int counter = 0;

                foreach (DataRow dr in Tabla_Datos_Para_Validar.Rows)
                {
                    foreach (string s in valoresAValidar)
                    {
                        if (dr[nombreElementoValidar].ToString().ToLower().Trim() == s)
                        {
                            counter++;
                        }
                    }
                }
                // When Tipo is "Alta" and no Clientes row has Rol "titular", the message is added.
                if (counter == 0)
                {
                    string textoEn3 = string.Empty;
                    foreach (string s in valoresAValidar)
                    {
                        textoEn3 = textoEn3 + " " + s + ",";
                    }

                    textoEn3 = textoEn3.TrimEnd(',');

                    MensajeRetorno += string.Format("En la grilla {0} en la columna {1} debe registrar una fila con :{2}", FormatearLabel(parametro), FormatearLabel(nombreElementoValidar), textoEn3);
                    return MensajeRetorno;
                }
            }

            return MensajeRetorno;
        }

        /// <summary>
        /// Same parsing and condition as the other conditional grid checks, but it fails only when
        /// more than one row matches; zero rows pass.
        /// </summary>
        public string ValidarExistenciaCondicionalMaximoUnValorEnGrilla(string[] funcioncompleta, string[] parameters, object[] parametros, DataSet datos)
        {
            string MensajeRetorno = string.Empty;
            string parametro = funcioncompleta[1].Split('-')[0].Trim();

            string elementoConsulta = parametro.Split('#')[0].Trim().Split(':')[0].Trim();
            string valorConsulta = parametro.Split('#')[0].Trim().Split(':')[1].Trim().Replace('(', ' ').Replace(')', ' ').Trim();
            parametro = parametro.Split('#')[1].Trim();

            string valorElemento = ObtenerValorElemento(datos, elementoConsulta);

            if (valorElemento == valorConsulta)
            {
                DataTable Tabla_Datos_Para_Validar = datos.Tables[parametro];
                string nombreElementoValidar = funcioncompleta[1].Split('-')[1].Split(':')[0].Trim();
                string[] valoresAValidar = funcioncompleta[1].Split('-')[1].Split(':')[1].Replace('(', ' ').Replace(')', ' ').Trim().ToLower().Split(',');

                int counter = 0;

                foreach (DataRow dr in Tabla_Datos_Para_Validar.Rows)
                {
                    foreach (string s in valoresAValidar)
                    {
                        if (dr[nombreElementoValidar].ToString().ToLower().Trim() == s)
                        {
                            counter++;
                        }
                    }
                }
                // Two matching rows give counter 2 and the "como máximo una fila" message.
                if (counter > 1)
                {
                    string textoEn3 = string.Empty;
                    foreach (string s in valoresAValidar)
                    {
                        textoEn3 = textoEn3 + " " + s + ",";
                    }

                    textoEn3 = textoEn3.TrimEnd(',');

                    MensajeRetorno += string.Format("En la grilla {0} en la columna {1} debe registrar como máximo una fila con :{2}", FormatearLabel(parametro), FormatearLabel(nombreElementoValidar), textoEn3);
                }
            }

            return MensajeRetorno;
        }

        /// <summary>
        /// Matching rows in the listed grids are required exactly when a flag element has a given
        /// value. The flag set with no rows, and rows present without the flag value, both give
        /// messages.
        /// </summary>
        public string ValidarExistenciaMinimamenteValorEnGrilla(string[] funcioncompleta, string[] parameters, object[] parametros, DataSet datos)
        {
            string MensajeRetorno = string.Empty;
            bool existeEnGrilla = false;
            // The rule's name part is split on ':', so "…:*Tiene:(Si)" gives the flag element
            // "Tiene" and the value "Si"; text after a third ':' is ignored.
            string elementoExiste = funcioncompleta[0].Split(':')[1].Replace("*", string.Empty).Trim();
            string elementoValor = funcioncompleta[0].Split(':')[2].Replace("(", string.Empty).Replace(")", string.Empty).Trim();
            string valorElementoExiste = ObtenerValorElemento(datos, elementoExiste);
            bool existeElementoValor = false;
            // The flag is read from the first row of the first table that has that column; a
            // missing column gives null, which never matches.
            if (valorElementoExiste == elementoValor)
            {
                existeElementoValor = true;
            }

            //SI UNO DE LOS ELEMENTOS ESTA DENTRO DE LA TABLA ANDA
            foreach (var item in parameters)
            {
                //donde tiene que estar
                string elementoPanelExito = item.Split('-')[0].Trim();
                // Each parameter is "Grilla-Columna:(v1;v2)", with ';' between values because ','
                // already separates the parameters.
                DataTable Tabla_Datos_Para_Validar = datos.Tables[elementoPanelExito];
                string nombreElementoValidar = item.Split('-')[1].Split(':')[0].Trim();
                // "(A;B)" gives "a" and "b"; cells are compared lowercased and trimmed.
                string[] valoresAValidar = item.Split('-')[1].Split(':')[1].Replace('(', ' ').Replace(')', ' ').Trim().ToLower().Split(';');
                foreach (DataRow dr in Tabla_Datos_Para_Validar.Rows)
                {
                    foreach (string s in valoresAValidar)
                    {
                        if (dr[nombreElementoValidar].ToString().ToLower().Trim() == s)
                        {
                            existeEnGrilla = true;
                            break;
                        }
                    }
                }
                // Stops at the first parameter whose grid has a match; the inner break only leaves
                // the value loop.
                if (existeEnGrilla == true)
                {
                    break;
                }
            }

            // With the flag set and no match, the message names the grid and column of the first
            // parameter and lists the values of all parameters.
            if (!existeEnGrilla)
            {
                if (existeElementoValor)
                {
                    string textoEn3 = string.Empty;
                    string grilla = parameters[0].Split('-')[0].Trim();
                    string columna = parameters[0].Split('-')[1].Split(':')[0].Trim();

                    foreach (string parametro in parameters)
                    {
                        string textoValores = parametro.Split('-')[1].Split(':')[1].Replace('(', ' ').Replace(')', ' ').Trim().ToLower();
                        string[] valores = textoValores.Split(';');

                        foreach (string s in valores)
                        {
                            // A value already listed is not added again; the test looks for
                            // "value," in the text built so far.
                            if (!textoEn3.Contains(s + ","))
                                textoEn3 = textoEn3 + " " + s + ",";
                        }
                    }

                    textoEn3 = textoEn3.TrimEnd(',');
                    MensajeRetorno += string.Format("Debe existir al menos un elemento [{0}] con el atributo [{1}] con los valores:{2}", FormatearLabel(grilla), FormatearLabel(columna), textoEn3);

                }
            }

            //si es falso y el elemento 1 esta siendo reportado en el xml
            if (existeEnGrilla && !existeElementoValor)
            {
                // With a match but the flag not equal to the value, the message shows the flag's
                // actual value, which is empty when the column is missing.
                MensajeRetorno += string.Format("El elemento [{0}] se informa en [{1}], pero ha registrado información.", FormatearLabel(elementoExiste), valorElementoExiste);
            }

            return MensajeRetorno;
        }

        /// <summary>
        /// Reports when rows with values from two groups coexist in one grid column. Each parameter
        /// is "Grilla-Columna:(a;b)-Otro:(c;d)": the first group follows the first ':' and the
        /// second follows the ':' of the third '-' part. The name before that second ':' is not
        /// used, and both groups are compared with Columna.
        /// </summary>
        public string ValidarExistenciaConExclusionesEnGrilla(string[] funcioncompleta, string[] parameters, object[] parametros, DataSet datos)
        {
            string MensajeRetorno = string.Empty;
            // The two flags are not reset between parameters, so a first-group value in one grid
            // and a second-group value in another also count as coexisting.
            bool existeSiTalValorEnGrillaTalYTalValorEnGrillaXX = false;
            bool existeSiTalValorEnGrillaTalYTalValorEnGrillaYY = false;

            foreach (string s in parameters)
            {
                string grillaBandera = s.Split('-')[0].Trim();
                DataTable Tabla_Datos_Para_Validar = datos.Tables[grillaBandera];
                string campoBandera = s.Split('-')[1].Split(':')[0].Trim();
                // Groups are lowercased and split on ';'; cells are lowercased and trimmed before
                // comparing.
                string[] valoresPrimerGrupo = s.Split('-')[1].Split(':')[1].Replace('(', ' ').Replace(')', ' ').Trim().ToLower().Split(';');
                string[] valoresSegundoGrupo = s.Split('-')[2].Split(':')[1].Replace('(', ' ').Replace(')', ' ').Trim().ToLower().Split(';');

                foreach (DataRow dr in Tabla_Datos_Para_Validar.Rows)
                {
                    foreach (string s1 in valoresPrimerGrupo)
                    {
                        if (dr[campoBandera].ToString().ToLower().Trim() == s1)
                        {
                            existeSiTalValorEnGrillaTalYTalValorEnGrillaXX = true;
                            break;
                        }
                    }

                    foreach (string s1 in valoresSegundoGrupo)
                    {
                        if (dr[campoBandera].ToString().ToLower().Trim() == s1)
                        {
                            existeSiTalValorEnGrillaTalYTalValorEnGrillaYY = true;
                            break;
                        }
                    }

                }

                // Stops at the first parameter once both groups have been seen.
                if (existeSiTalValorEnGrillaTalYTalValorEnGrillaXX)
                {
                    if (existeSiTalValorEnGrillaTalYTalValorEnGrillaYY)
                    {
                        break;
                    }
                }
            }

            // Under "G-Tipo:(a;b)-X:(c)", rows with Tipo "a" and "c" give a message listing " a,
            // b, c".
            if (existeSiTalValorEnGrillaTalYTalValorEnGrillaXX)
            {
                if (existeSiTalValorEnGrillaTalYTalValorEnGrillaYY)
                {
                    string textoEn3 = string.Empty;

                    string grilla = parameters[0].Split('-')[0].Trim();
                    string columna = parameters[0].Split('-')[1].Split(':')[0].Trim();

                    // Values are gathered from all parameters without repeats, while the grid and
                    // column named in the message come from the first parameter.
                    foreach (string parametro in parameters)
                    {
                        string textoValores = parametro.Split('-')[1].Split(':')[1].Replace('(', ' ').Replace(')', ' ').Trim().ToLower();
                        string[] valoresPrimerGrupo = textoValores.Split(';');

                        textoValores = parametro.Split('-')[2].Split(':')[1].Replace('(', ' ').Replace(')', ' ').Trim().ToLower();
                        string[] valoresSegundoGrupo = textoValores.Split(';');

                        foreach (string s in valoresPrimerGrupo)
                        {
                            if (!textoEn3.Contains(s + ","))
                                textoEn3 = textoEn3 + " " + s + ",";
                        }

                        foreach (string s in valoresSegundoGrupo)
                        {
                            if (!textoEn3.Contains(s + ","))
                                textoEn3 = textoEn3 + " " + s + ",";
                        }
                    }

                    textoEn3 = textoEn3.TrimEnd(',');
                    MensajeRetorno += string.Format("En la grilla [{0}] para el campo [{1}] NO pueden coexistir filas con los valores:{2}", FormatearLabel(grilla), FormatearLabel(columna), textoEn3);
                }
            }

            return MensajeRetorno;
        }

        /// <summary>
        /// The rule text after '|' is "Panel,Elemento#Numero": "Datos,Monto#1000" checks column
        /// Monto in the first row of table Datos against 1000.
        /// </summary>
        public string ValidarMontoMaximo(string[] funcioncompleta, string[] parameters, object[] parametros, DataSet ds)
        {
            string MensajeRetorno = string.Empty;

            // The comma works as a separator here because the whole parameter text is read, not
            // the comma-split parameters.
            string panel = funcioncompleta[1].Split(',')[0];
            string elementoAValidar = funcioncompleta[1].Split('#')[0].Split(',')[1];
            int maximo = Convert.ToInt32(funcioncompleta[1].Split('#')[1]);

            string valor = ds.Tables[panel].Rows[0][elementoAValidar].ToString();

            // Convert.ToInt32 on the text throws for decimals like "10.5", for empty text and for
            // values beyond the Int32 range.
            int valorAValidar = Convert.ToInt32(valor);
            
            // Zero gets its own message and returns before the bound check.
            if (valorAValidar == 0)
            {
                MensajeRetorno = MensajeRetorno + "El valor ingresado en el campo [" + FormatearLabel(elementoAValidar) + "] no puede ser cero.";
                return MensajeRetorno;
            }

            // Values below the number fail and equal values pass: 500 against 1000 adds "debe ser
            // mayor que 1000".
            if (valorAValidar < maximo)
            {
                MensajeRetorno = MensajeRetorno + "El valor ingresado en el campo [" + FormatearLabel(elementoAValidar) + "] debe ser mayor que " + maximo.ToString() + ".";
            }

            return MensajeRetorno;
        }

        /// <summary>
        /// The rule has four '|' parts: the name, a counterpart table, a condition table and
        /// "Elem1:(V1),Elem2:(V2)". When Elem1 in the condition table equals V1, Elem2 in the
        /// counterpart must be V2; otherwise it must not be V2.
        /// </summary>
        public string ValidarTipoMonedaSegunTipoTransaccion(string[] funcioncompleta, string[] parameters, object[] parametros, DataSet ds)
        {
            string MensajeRetorno = string.Empty;

            string tablaContraparte = funcioncompleta[1];
            string tablacondicional = funcioncompleta[2];
            string[] condiciones = funcioncompleta[3].Split(',');
            string elementoCondicion1 = condiciones[0].Split(':')[0];
            // Read from the first row before the counterpart is checked, so the condition table
            // needs a row even when the counterpart is absent.
            string tablacondicional_valor = ds.Tables[tablacondicional].Rows[0][elementoCondicion1].ToString();

            string valorCondicion1 = condiciones[0].Split(':')[1].Replace('(', ' ').Replace(')', ' ').Trim();
            string elementoCondicion2 = condiciones[1].Split(':')[0];

            // A missing or empty counterpart table skips the check without a message.
            if (ds.Tables.Contains(tablaContraparte) && ds.Tables[tablaContraparte].Rows.Count > 0)
            {
                string tablaContraparte_valor = ds.Tables[tablaContraparte].Rows[0][elementoCondicion2].ToString();
                string valorCondicion2 = condiciones[1].Split(':')[1].Replace('(', ' ').Replace(')', ' ').Trim();

                // With V1 "X" and V2 "Y": condition "X" with counterpart "Z" fails, condition "W"
                // with counterpart "Y" fails, and condition "W" with "Z" passes.
                if (tablacondicional_valor == valorCondicion1)
                {
                    if (tablaContraparte_valor != valorCondicion2)
                    {
                        MensajeRetorno = MensajeRetorno + "Al seleccionar el valor [" + valorCondicion1 + "] en el campo ["
                            + FormatearLabel(elementoCondicion1) + "], el único valor posible en el campo [" + FormatearLabel(elementoCondicion2) + "] de la tabla ["
                            + FormatearLabel(tablaContraparte) + "] es [" + valorCondicion2 + "].";
                    }
                }
                else
                {
                    if (tablaContraparte_valor == valorCondicion2)
                    {
                        MensajeRetorno = MensajeRetorno + "Al seleccionar el valor [" + tablacondicional_valor + "] en el campo [" + FormatearLabel(elementoCondicion1) +
                            "], NO se puede elegir el valor [" + valorCondicion2 + "] en el campo [" + FormatearLabel(elementoCondicion2)
                            + "] de la tabla [" + FormatearLabel(tablaContraparte) + "].";
                    }
                }
            }

            return MensajeRetorno;
        }

        /// <summary>
        /// The rule text after '|' is "Panel-Elem:(v1,v2)#TablaA#TablaB#Caso". When the first row
        /// of Panel has Elem equal to one of the values, the row counts of TablaA and TablaB are
        /// checked according to Caso.
        /// </summary>
        public string ValidarExistenciaUnicoValorEnGrillaPorValorListaGeneralEnPanel(string[] funcioncompleta, string[] parameters, object[] parametros, DataSet ds)
        {
            string MensajeRetorno = string.Empty;

            string tablaBuscarExistencia = funcioncompleta[1].Split('#')[1];
            string tablaBuscarNoExisten = funcioncompleta[1].Split('#')[2];
            string casoDesarrollo = funcioncompleta[1].Split('#')[3];
            string elementoCondicional = funcioncompleta[1].Split('#')[0].Split('-')[0];
            string elementoConsulta = funcioncompleta[1].Split('#')[0].Split('-')[1].Split(':')[0];
            // Values are split on ',' and compared trimmed; a value listed twice runs the checks
            // twice and repeats their messages.
            string[] valorConsulta = funcioncompleta[1].Split('#')[0].Split('-')[1].Split(':')[1].Replace('(', ' ').Replace(')', ' ').Trim().Split(',');
            DataTable dtValidarExistencia = ds.Tables[tablaBuscarExistencia];
            DataTable dtValidarNoExisten = ds.Tables[tablaBuscarNoExisten];
            // The panel must have a row; otherwise Rows[0] throws.
            string valorElemento = ds.Tables[elementoCondicional].Rows[0][elementoConsulta].ToString();

            foreach (string valor in valorConsulta)
            {
                if (valorElemento.Trim() == valor.Trim())
                {
                    //Si es el caso de Desarrollo
                    if (casoDesarrollo == "ValidacionSimple")
                    {
                        // In "ValidacionSimple", TablaA must hold exactly one row and TablaB none.
                        if (dtValidarExistencia.Rows.Count != 1)//ejem Adorables Cientificos
                        {
                            MensajeRetorno = MensajeRetorno + "Debe ingresar un valor en la tabla [" + FormatearLabel(tablaBuscarExistencia) + "].";
                        }

                        if (dtValidarNoExisten.Rows.Count != 0)//ejem Filia
                        {
                            MensajeRetorno = MensajeRetorno + "La tabla [" + FormatearLabel(tablaBuscarNoExisten) + "] debe estar vacía.";
                        }
                    }

                    // In "ValidacionDoble", both tables must hold exactly one row; any other Caso
                    // text checks nothing.
                    if (casoDesarrollo == "ValidacionDoble")
                    {
                        if (dtValidarExistencia.Rows.Count != 1)//ejem Adorables Cientificos
                        {
                            MensajeRetorno = MensajeRetorno + "Debe ingresar un valor en la tabla [" + FormatearLabel(tablaBuscarExistencia) + "].";
                        }

                        if (dtValidarNoExisten.Rows.Count != 1)//ejem Filia
                        {
                            MensajeRetorno = MensajeRetorno + "Debe ingresar un valor en la tabla [" + FormatearLabel(tablaBuscarNoExisten) + "].";
                        }
                    }
                }
            }

            return MensajeRetorno;
        }

        /// <summary>
        /// Runs every registered rule against the DataSet and joins the messages. The try covers
        /// the whole loop, so the first exception from any rule discards the messages gathered so
        /// far and returns only that exception's text.
        /// </summary>
        private string AplicarFunciones(DataSet ds)
        {
            try
            {

                List<string> mensajesError = new List<string>();

                // Rules run per element in the dictionary's order, and each element's list in the
                // order it was built.
                foreach (string key in funciones.Keys)
                {
                    List<string> fnc = funciones[key];
                    foreach (string nombreFuncion in fnc)
                    {
                        // Everything before the first '|' is the rule name with its inline
                        // arguments, and everything after it is the parameter text. A rule with no
                        // '|' throws at funcioncompleta[1].
                        string[] funcioncompleta = nombreFuncion.Split('|');

                        // Parameters are comma-separated, which is why value lists inside them use
                        // ';'.
                        string[] parameters = funcioncompleta[1].Split(',');

                        // A single slot, refilled for each row with that row's parameter
                        // dictionary.
                        object[] parametros = new object[1];

                        // Rules for an element with no table in the DataSet are skipped.
                        if (ds.Tables.Contains(key))
                        {
                            // Grid-level rules run once per table. Among them only
                            // ValorUnivocoEnColumna is recognised, so other "ValidacionEnGrilla"
                            // names add nothing.
                            if (funcioncompleta[0].Contains("ValidacionEnGrilla"))
                            {
                                string mensaje = "";

                                if (funcioncompleta[0].Contains("ValorUnivocoEnColumna"))
                                {
                                    mensaje += ValorUnivocoEnColumna(funcioncompleta, parameters, parametros, key, ds);
                                }

                                if (mensaje != "")
                                {
                                    mensajesError.Add(mensaje);
                                }

                            }
                            else
                            {
                                // Every other rule runs once per row of the key table, so a check
                                // that reads whole tables returns the same finding on each row:
                                // with three rows, its message is collected three times. With no
                                // rows, the rule does not run.
                                foreach (DataRow dr in ds.Tables[key].Rows)
                                {
                                    // Null when building the dictionary threw, for example on a
                                    // missing column or an empty lookup table.
                                    parametros[0] = GetDataFromRow(dr, parameters);

                                    string msj = "";

                                    // Entries built from valorMinimo, valorMaximo and
                                    // ValidationExpression carry this prefix too.
                                    if (funcioncompleta[0].Contains("LuegoGuardado?"))
                                    {
                                        msj = ValidarLuegoGuardado(ds, funcioncompleta, parameters, parametros, msj);
                                    }
                                    else if (parametros[0] != null && (parametros[0] as Dictionary<string, object>).Count > 0)
                                    {
                                        object retorno;
                                        // Other rules are invoked by name through
                                        // GestorValidaciones, and only when the row supplied at
                                        // least one value.
                                        GestorValidaciones.GetInstance.InvocarMetodoDinamico(funcioncompleta[0], parametros, out retorno);
                                        if (retorno.ToString() != "")
                                            msj += retorno;
                                    }

                                    if (msj != "")
                                        mensajesError.Add(msj);
                                }
                            }
                        }
                    }

                }

                if (mensajesError.Count > 0)
                {
                    string s = "";
                    foreach (string mensaje in mensajesError)
                    {
                        // The two characters backslash and 'n' inside a message become a line
                        // break, and every message ends with one.
                        string mensajeReemplazado = mensaje.Replace("\\n", Environment.NewLine);
                        if (!mensajeReemplazado.EndsWith(Environment.NewLine))
                        {
                            mensajeReemplazado += Environment.NewLine;
                        }
                        s += mensajeReemplazado;
                    }
                    return s;
                }
            }
            catch (Exception e)
            {
                // Only the exception's text is returned.
                return e.Message;
            }

            // Reached when no rule produced a message.
            return "";

        }

        /// <summary>
        /// Compares a count read from the row with the total rows of the tables listed after ':' in
        /// the rule name. "…ValidarCantidadEnGrilla:G1,Pre#G2" adds the rows of G1 and G2, so a
        /// count of 3 against one row in each gives the mismatch message.
        /// </summary>
        public string ValidarCantidadEnGrilla(string[] funcioncompleta, string[] parameters, object[] parametros, DataSet ds)
        {
            string msj = string.Empty;
            int cantidad = 0;
            // The first dictionary entry holds the count; its key, the parameter text or column
            // name, also labels the messages.
            var param = ((Dictionary<string, object>)parametros[0]).ElementAt(0);
            string grilla = param.Key;
            int cantidadCampo = Convert.ToInt32(((Dictionary<string, object>)parametros[0]).ElementAt(0).Value);
            // Zero or less adds a message, but the comparison still runs.
            if (cantidadCampo <= 0)
                msj += string.Format("El campo <{0}> debe ser mayor a 0 (Cero).", grilla);

            string grillas = string.Empty;
            // funcioncompleta[0] holds no '|', so Split('|')[0] returns it whole. The list after
            // ':' may name tables as "X#Tabla".
            var elementos = funcioncompleta[0].Split('|')[0].Split(':')[1].Split(',');
            foreach (var e in elementos)
            {
                // Every listed table must exist; a missing one gives null, and reading its Rows
                // throws.
                DataTable dtGrilla = getDataTableFrom(e, ds);
                cantidad += dtGrilla.Rows.Count;
                grillas += string.Format("{0}, ", e);
            }

            // Removes the trailing ", " left by the loop.
            grillas = grillas.TrimEnd(' ').TrimEnd(',');

            if (cantidadCampo != cantidad)
                msj += string.Format("La Cantidad informada en <{0}> difiere con los valores informados en [{1}]", FormatearLabel(grilla), grillas);
            return msj;
        }

        /// <summary>
        /// Requires at least one human person among the rows of an action table and a
        /// linked-subjects table. parameters[0] and [1] are "Tabla.Columna", where the table may be
        /// written "X#Tabla"; an optional parameters[2] names a client-type column.
        /// </summary>
        public string ValidarExistenciaPersonaFisica(string[] parameters, DataSet ds)
        {
            string msj = string.Empty;

            string dt_accion = parameters[0].Split('.')[0];
            string campo_tipo_cliente_principal = parameters[0].Split('.')[1];
            string dt_cliente_o_vinculado = parameters[1].Split('.')[0];
            string campo_tipo_cliente_vinculado = parameters[1].Split('.')[1];
            DataTable tabla_accion = getDataTableFrom(dt_accion, ds);
            DataTable tabla_cliente_o_vinculado = getDataTableFrom(dt_cliente_o_vinculado, ds);
            // Compared with the lowercased cell, so "FCI" matches as well.
            string AccionFCI = "fci";
            string CampoAlternativoTipoCliente = null;
            if (parameters.Count() > 2)
            {
                CampoAlternativoTipoCliente = parameters[2];
            }
            bool existePersonaHumana = false;

            // Rows are read in order: the first human row ends the loop, while a row that reaches
            // the FCI test first returns an empty result with no further checks.
            foreach (DataRow row in tabla_accion.Rows)
            {
                if (IsPersonaHumana(row[campo_tipo_cliente_principal].ToString()))
                {
                    existePersonaHumana = true;
                    break;
                }
                else if (!string.IsNullOrEmpty(CampoAlternativoTipoCliente)
                    && row[CampoAlternativoTipoCliente].ToString().ToLower().Equals(AccionFCI))
                {
                    return string.Empty;
                }
            }
            // Runs even when the first table already found a human; the outcome is the same
            // because the flag only ever turns on.
            foreach (DataRow row in tabla_cliente_o_vinculado.Rows)
            {
                if (IsPersonaHumana(row[campo_tipo_cliente_vinculado].ToString()))
                {
                    existePersonaHumana = true;
                    break;
                }
            }

            // Neither table had a type containing "física" or "humana".
            if (!existePersonaHumana)
            {
                msj = string.Format("Debe cargar al menos una persona humana");
            }

            return msj;
        }

        /// <summary>
        /// parameters[0] and [1] name the client and linked-subjects grids. The column lists come
        /// from the rule name after ':', as three ','-separated groups each split on ';'.
        /// </summary>
        public string ValidarClientesMercadoCapitales(string[] funcioncompleta, string[] parameters, object[] parametros, DataSet ds)
        {
            string nombreGrillaCliente = parameters[0];
            string nombreGrillaSujetosVinculados = parameters[1];

            // "…:Tipo;X,Nat1;Nat2,TipoP" gives client type column "Tipo" (later entries are
            // ignored), nature columns Nat1 and Nat2, and person type column TipoP.
            string[] funcDatosCliente = funcioncompleta[0].Split('|')[0].Split(':')[1].Split(',')[0].Split(';');
            string colTipoCliente = funcDatosCliente[0];

            string[] colNaturalezaSujetosVinculados = funcioncompleta[0].Split('|')[0].Split(':')[1].Split(',')[1].Split(';');
            string[] colsTipoPersona = funcioncompleta[0].Split('|')[0].Split(':')[1].Split(',')[2].Split(';');

            // The row the rule runs on does not affect the result.
            return ValidarSujetosMercadoCapitales(nombreGrillaCliente, nombreGrillaSujetosVinculados, colTipoCliente, colNaturalezaSujetosVinculados, colsTipoPersona, ds);
        }

        /// <summary>
        /// When client rows exist, the first must have type "Otro" and a human person type before
        /// the full client check runs. With no client rows, only the linked subjects are checked.
        /// </summary>
        private string ValidarSujetosABCodominos(string nombreGrillaCliente, string nombreGrillaSujetosVinculados, string colTipoCliente, string[] colNaturaleza, string[] colsTipoPersona, DataSet ds)
        {
            DataTable dtCliente = getDataTableFrom(nombreGrillaCliente, ds);
            DataTable dtVinculados = getDataTableFrom(nombreGrillaSujetosVinculados, ds);
            if (dtCliente.Rows.Count > 0)
            {
                // Only the first client row is read; its type is compared exactly with "Otro" and
                // its person type is tested with IsPersonaHumana.
                if (dtCliente.Rows[0][colTipoCliente].ToString() != "Otro"
                    || !IsPersonaHumana(dtCliente.Rows[0][colsTipoPersona[0]].ToString()))
                {
                    return string.Format("No se puede cargar {0} y {1} para el tipo de acción seleccionado.",
                        dtCliente.Rows[0][colTipoCliente].ToString(), dtCliente.Rows[0][colsTipoPersona[0]].ToString());
                }
                else
                {
                   return ValidarSujetosMercadoCapitales(nombreGrillaCliente, nombreGrillaSujetosVinculados, colTipoCliente, colNaturaleza, colsTipoPersona, ds);
                }
            }
            else
            {
                // With no client rows, fewer than two linked rows pass without messages.
                return ValidarSujetosVinculados(dtVinculados, colNaturaleza);
            }
        }

        /// <summary>
        /// Chooses the client check from the exact type text in the first client row: "FCI",
        /// "Fideicomiso", "Organismo Público" or "Otro". Any other value gives "Valor no
        /// permitido", and an empty client grid gives "Debe cargar al menos un elemento".
        /// </summary>
        private string ValidarSujetosMercadoCapitales(string nombreGrillaCliente, string nombreGrillaSujetosVinculados, string colTipoCliente, string[] colNaturaleza, string[] colsTipoPersona, DataSet ds)
        {
            DataTable dtCliente = getDataTableFrom(nombreGrillaCliente, ds);
            DataTable dtVinculados = getDataTableFrom(nombreGrillaSujetosVinculados, ds);
            string msj = string.Empty;

            if (dtCliente.Rows.Count > 0)
            {
                if (dtCliente.Rows[0][colTipoCliente].ToString() == "FCI")
                {
                    msj += ValidarClienteFCI(dtCliente, dtVinculados, colNaturaleza);
                }
                else if (dtCliente.Rows[0][colTipoCliente].ToString() == "Fideicomiso")
                {
                    msj += ValidarClienteFideicomiso(dtCliente, dtVinculados, colNaturaleza);
                }
                else if (dtCliente.Rows[0][colTipoCliente].ToString() == "Organismo Público")
                {
                    msj += ValidarClienteOrgPublico(dtCliente, dtVinculados, colNaturaleza);
                }
                else if (dtCliente.Rows[0][colTipoCliente].ToString() == "Otro")
                {
                    string tipoPersona = dtCliente.Rows[0][colsTipoPersona[0]].ToString();
                    msj += ValidarClienteOtro(dtCliente, dtVinculados, tipoPersona, colNaturaleza, colsTipoPersona);
                }
                else
                {
                    msj += string.Format("Valor no permitido {0} para {1}", dtCliente.Rows[0][colTipoCliente].ToString(), colTipoCliente);
                }
            } 
            else
            {
                msj += string.Format("Debe cargar al menos un elemento para <{0}>", FormatearLabel(dtCliente.TableName));
            }

            return msj;
        }

        /// <summary>
        /// Requires exactly one client row and allows only "Representante" in the linked subjects'
        /// nature columns; empty cells pass.
        /// </summary>
        private string ValidarClienteOrgPublico(DataTable dtCliente, DataTable dtVinculados, string[] colNameVinculo)
        {
            string msj = "";

            if (dtCliente.Rows.Count != 1)
            {
                return string.Format("Debe Existir cargada en [{0}] una sola persona tipo Organismo Público", FormatearLabel(dtCliente.TableName));
            }

            string RepresentanteAutoconvocado = "Representante";

            IList<string> colNameSujetoVinculado = new List<string>();
            foreach (var selectedName in colNameVinculo)
            {
                colNameSujetoVinculado.Add(selectedName);
            }

            IList<string> valores = new List<string>();

            valores.Add(RepresentanteAutoconvocado);
            msj += ValidarValoresPermitidos(dtVinculados, colNameSujetoVinculado, valores);

            return msj;
        }

        /// <summary>
        /// Requires exactly one client row and exactly one "Sociedad gerente" among the linked
        /// subjects' nature cells. No nature values are allowed other than that one and the
        /// constitution participant.
        /// </summary>
        private string ValidarClienteFCI(DataTable dtCliente, DataTable dtVinculados, string[] colNameVinculo)
        {
            string msj = "";

            if (dtCliente.Rows.Count != 1)
            {
                return string.Format("Debe Existir cargada en [{0}] una persona tipo FCI", FormatearLabel(dtCliente.TableName));
            }

            string participanteConstitucionFCI_Fidecomiso = "Participante en la constitución y organización del FCI/Fideicomiso";
            string sociedadGerente = "Sociedad gerente";

            IList<string> colNameSujetoVinculado = new List<string>();
            foreach (var selectedName in colNameVinculo)
            {
                colNameSujetoVinculado.Add(selectedName);
            }

            IList<string> valores = new List<string>();

            valores.Add(sociedadGerente);
            // At this point valores holds only "Sociedad gerente". The participant is added
            // afterwards, so it counts only as an allowed value, not toward uniqueness.
            msj += ValidarUnicoValor(dtVinculados, colNameSujetoVinculado, valores);
            valores.Add(participanteConstitucionFCI_Fidecomiso);
            msj += ValidarValoresPermitidos(dtVinculados, colNameSujetoVinculado, valores);

            return msj;
        }

        /// <summary>
        /// Requires exactly one client row and exactly one "Fiduciario" among the linked subjects.
        /// The nature columns may hold only the fiduciary, participant or administrator values.
        /// </summary>
        private string ValidarClienteFideicomiso(DataTable dtCliente, DataTable dtVinculados, string[] colNameVinculo)
        {
            string msj = "";

            if (dtCliente.Rows.Count != 1)
            {
                return string.Format("Debe Existir cargada en [{0}] sólo una persona tipo Fideicomiso", FormatearLabel(dtCliente.TableName));
            }

            string participanteConstitucionFCI_Fidecomiso = "Participante en la constitución y organización del FCI/Fideicomiso";
            string fiduciario = "Fiduciario";

            IList<string> colNameSujetoVinculado = new List<string>();
            foreach (var selectedName in colNameVinculo)
            {
                colNameSujetoVinculado.Add(selectedName);
            }

            IList<string> valores = new List<string>();

            valores.Add(fiduciario);
            // Uniqueness is checked while the list holds only "Fiduciario", before the other
            // allowed values are added.
            msj += ValidarUnicoValor(dtVinculados, colNameSujetoVinculado, valores);
            valores.Add(participanteConstitucionFCI_Fidecomiso);
            valores.Add("Administrador del fideicomiso");
            msj += ValidarValoresPermitidos(dtVinculados, colNameSujetoVinculado, valores);

            return msj;
        }
        
        /// <summary>
        /// For a legal person, the client grid must have exactly one row, and linked subjects may
        /// be Apoderado, Representante or Garante. Otherwise the client's person type columns must
        /// hold a human value, and linked subjects may also be Tutor or Curador.
        /// </summary>
        private string ValidarClienteOtro(DataTable dtCliente, DataTable dtVinculados, string tipoPersona, string[] colNaturaleza, string[] colTipoPersona)
        {
            string msj = "";
            IList<string> valores;
            IList<string> colNameSujetoVinculado = new List<string>();
            IList<string> colTipoPersonaSujeto = new List<string>();

            foreach (var selectedName in colNaturaleza)
            {
                colNameSujetoVinculado.Add(selectedName);
            }

            foreach (var selectedName in colTipoPersona)
            {
                colTipoPersonaSujeto.Add(selectedName);
            }

            // Contains is case-sensitive, so only the lowercase "jurídica" selects the
            // legal-person branch.
            if (tipoPersona.Contains("jurídica"))
            {
                if (dtCliente.Rows.Count != 1)
                {
                    return string.Format(
                        "Debe Existir cargada en <{0}> una y sólo una persona, cuando se carga un cliente tipo 'Otro' - 'Persona jurídica'",
                        FormatearLabel(dtCliente.TableName));
                }

                valores = new List<string>() { "Apoderado", "Representante", "Garante" };
                msj += ValidarValoresPermitidos(dtVinculados, colNameSujetoVinculado, valores);
            } 
            else
            {
                // An exact, case-sensitive match: "Persona humana" passes and "persona humana"
                // does not.
                valores = new List<string>() { "Persona humana", "Persona humana extranjera" };
                msj += ValidarValoresPermitidos(dtCliente, colTipoPersonaSujeto, valores);
                valores = new List<string>() { "Apoderado", "Tutor", "Curador", "Representante", "Garante" };
                msj += ValidarValoresPermitidos(dtVinculados, colNameSujetoVinculado, valores);
            }

            return msj;
        }

        /// <summary>
        /// Checks linked subjects when no client row exists. The allowed set is chosen from the
        /// first row's nature value, all rows must fit it, and "Fiduciario" and "Sociedad gerente"
        /// may each appear at most once.
        /// </summary>
        private string ValidarSujetosVinculados(DataTable dtVinculados, string[] colNaturaleza)
        {
            string msj = string.Empty;

            IList<string> valores = new List<string>();
            IList<string> colNameSujetoVinculado = new List<string>();

            // Fewer than two rows pass without any check.
            if (dtVinculados.Rows.Count < 2)
            {
                return msj;
            }
            else
            {
                foreach (var selectedName in colNaturaleza)
                {
                    colNameSujetoVinculado.Add(selectedName);
                }

                List<string> permitidosAutoconvocados = new List<string>() { "Apoderado", "Tutor", "Curador", "Representante","Garante" };
                List<string> permitidosFCI = new List<string>() { "Sociedad gerente", "Participante en la constitución y organización del FCI/Fideicomiso" }
                ;
                List<string> permitidosFideico = new List<string>() { "Fiduciario", "Administrador del fideicomiso", "Participante en la constitución y organización del FCI/Fideicomiso" };

                // Only the first nature column of the first row chooses the set.
                string valor = dtVinculados.Rows[0][colNameSujetoVinculado[0]].ToString();

                // The participant value belongs to both the FCI set and the fideicomiso set. The
                // FCI set is tried first, and if it yields a message the fideicomiso set is
                // checked instead.
                if (permitidosFCI.Contains(valor) && permitidosFideico.Contains(valor))
                {
                    // If the FCI set passes, valores stays that set, and the same check runs again
                    // below with the same empty result.
                    valores = permitidosFCI;
                    msj += ValidarValoresPermitidos(dtVinculados, colNameSujetoVinculado, valores);
                    if (!string.IsNullOrEmpty(msj))
                    {
                        msj = string.Empty;
                        valores = permitidosFideico;
                    }
                }
                else if (permitidosAutoconvocados.Contains(valor))
                {
                    valores = permitidosAutoconvocados;
                }
                else if (permitidosFCI.Contains(valor))
                {
                    valores = permitidosFCI;
                }
                else if (permitidosFideico.Contains(valor))
                {
                    valores = permitidosFideico;
                }

                // A first value that is in none of the sets leaves valores as the empty list
                // created at the start, so every non-empty nature value is reported.
                msj += ValidarValoresPermitidos(dtVinculados, colNameSujetoVinculado, valores);

                valores = new List<string>();
                string fiduciario = "Fiduciario";
                valores.Add(fiduciario);
                // Both limits count case-insensitively over all rows and nature columns.
                msj += ValidarMaxOcurrenciaValor(dtVinculados, colNameSujetoVinculado, valores, 1);

                valores.Clear();
                valores.Add("Sociedad gerente");
                msj += ValidarMaxOcurrenciaValor(dtVinculados, colNameSujetoVinculado, valores, 1);

                return msj;
            }
        }

        /// <summary>
        /// Counts cells, over all rows and the given columns, that equal any value
        /// case-insensitively once the cell is trimmed. The total must be exactly 1; zero and two
        /// both give the message.
        /// </summary>
        private string ValidarUnicoValor(DataTable dt, IList<string> columnas, IList<string> valores)
        {
            string msj = "";
            int count = 0;
            foreach (DataRow fila in dt.Rows)
            {
                foreach (string colName in columnas)
                {
                    count += valores.Where(v => v.ToLower() == fila[colName].ToString().ToLower().Trim()).Count();
                }
            }
            // "Fiduciario" in two rows gives a count of 2 and the message.
            if (count != 1)
            {
                msj += string.Format(
                    "Debe cargar en <{0}> un y sólo un valor [{1}] en <{2}>",
                    FormatearLabel(dt.TableName),
                    string.Join(", ", valores.ToArray<string>()),
                    string.Join(">, <", columnas.ToArray<string>())
                );
            }
            return msj;
        }

        /// <summary>
        /// Reports in a single message any non-empty cell in the given columns whose text is not
        /// exactly one of the values; the match is case-sensitive and untrimmed.
        /// </summary>
        private string ValidarValoresPermitidos(DataTable dt, IList<string> columnas, IList<string> valores)
        {
            string msj = "";
            int countValoresSinPermitir = 0;

            foreach (DataRow fila in dt.Rows)
            {
                foreach (string colName in columnas)
                {
                    if (!string.IsNullOrEmpty(fila[colName].ToString()) && !valores.Contains(fila[colName].ToString()))
                    {
                        countValoresSinPermitir++;
                    }
                }
            }

            if (countValoresSinPermitir > 0)
            {
                // Values are quoted and joined with ',', giving "\"Apoderado\",\"Garante\"", and
                // repeated column names are shown once.
                var strValores = string.Join(",", valores.Select(v => string.Format("\"{0}\"", v)).ToArray());
                var strColumnas = string.Join(",", columnas.Select(c => string.Format("\"{0}\"", FormatearLabel(c))).Distinct().ToArray());
                msj += string.Format("En <{0}> para el/los elemento/s {1}, sólo están permitidos los valores: {2}", FormatearLabel(dt.TableName), strColumnas, strValores);
            }

            return msj;
        }

        /// <summary>
        /// Counts cells the same way as ValidarUnicoValor and reports when the total exceeds
        /// maxValue: two "Sociedad gerente" rows fail a limit of 1.
        /// </summary>
        private string ValidarMaxOcurrenciaValor(DataTable dt, IList<string> columnas, IList<string> valores, int maxValue)
        {
            string msj = "";
            int count = 0;
            foreach (DataRow fila in dt.Rows)
            {
                foreach (string colName in columnas)
                {
                    count += valores.Where(v => v.ToLower() == fila[colName].ToString().ToLower().Trim()).Count();
                }
            }
            if (count > maxValue)
            {
                msj += string.Format(
                    " Debe existir como máximo {0} un elemento cargado en <{1}> con valor [{2}]. ",
                    maxValue,
                    FormatearLabel(dt.TableName),
                    string.Join(",", valores.ToArray<string>())
                );
            }
            return msj;
        }

        /// <summary>
        /// Exactly two parameters are required. The rule text after ':' is "A-B": when the first
        /// value is A, the second must not be B. "ValidarExclusionValores:Si-No" with a first value
        /// "Si" and a second value "No" produces the message.
        /// </summary>
        public string ValidarExclusionValores(string[] funcioncompleta, string[] parameters, object[] parametros)
        {
            // Checks the comma-split parameter count; the values themselves come from the row
            // dictionary in parametros.
            if (parameters.Count() != 2)
            {
                return "Cantidad de parámetros incorrectos en la función ValidarExclusionValores";
            }

            string msj = string.Empty;

            // Uses the first and second dictionary entries in the order the dictionary enumerates
            // them.
            var kv = getKeyValuePair(parametros, 0);
            string nameElemento1 = kv.Key;
            string valorElemento1 = kv.Value.ToString();

            kv = getKeyValuePair(parametros, 1);
            string nameElemento2 = kv.Key;
            string valorElemento2 = kv.Value.ToString();

            string funcion = funcioncompleta[0].Split('|')[0].Split(':')[1];
            // Rule text with no '-' after the ':' makes valoresExcluidos[1] throw.
            string[] valoresExcluidos = funcion.Split('-');

            // The comparison is exact and case-sensitive.
            if (valorElemento1 == valoresExcluidos[0] && valorElemento2 == valoresExcluidos[1])
            {
                msj = string.Format("La opción [{0}] en el elemento <{1}> no se puede seleccionar en caso de haberse seleccionado la opción [{2}] en el elemento <{3}>.",
                    valorElemento1, nameElemento1, valorElemento2, nameElemento2);
            }

            return msj;
        }

        /// <summary>
        /// Reports when a non-empty value of col1 in table1 also appears in col2 of table2; table
        /// names may be written "X#Tabla".
        /// </summary>
        public string ValorUnivocoEnTablas(string table1, string table2, string col1, string col2, DataSet ds)
        {
            string msj = string.Empty;

            DataTable dt1 = getDataTableFrom(table1, ds);
            DataTable dt2 = getDataTableFrom(table2, ds);

            foreach (DataRow r1 in dt1.Rows)
            {
                if (!string.IsNullOrEmpty(r1[col1].ToString()))
                {
                    foreach (DataRow r2 in dt2.Rows)
                    {
                        // Only the last repeated value is reported, because each match replaces
                        // msj; the break only leaves the inner loop.
                        if (r1[col1].ToString() == r2[col2].ToString())
                        {
                            msj = string.Format("El valor [{0}] del elemento <{1}> no puede repetirse en {2}",
                                r1[col1], FormatearLabel(col1), dt2.TableName);
                            break;
                        }
                    }
                }
            }

            return msj;
        }

        /// <summary>
        /// Always reads the dictionary in slot 0; pos selects the entry within it.
        /// </summary>
        private KeyValuePair<string, object> getKeyValuePair(object[] parametros, int pos)
        {
            return ((Dictionary<string, object>)parametros[0]).ElementAt(pos);
        }

        /// <summary>
        /// A case-insensitive substring test: "Persona Física" and "Persona humana extranjera"
        /// count as human, "Persona jurídica" does not.
        /// </summary>
        private bool IsPersonaHumana(string value)
        {
            return value.ToLower().Contains("física") || value.ToLower().Contains("humana");
        }

        /// <summary>
        /// "Prefijo#Tabla" resolves to "Tabla", the trimmed text after the first '#'. The DataSet
        /// returns null for a name it does not hold.
        /// </summary>
        private DataTable getDataTableFrom(string nombreTabla, DataSet datos)
        {
            string nombreTablaReal = nombreTabla;
            if (nombreTabla.Contains('#'))
            {
                nombreTablaReal = nombreTabla.Split('#')[1].Trim();
            }
            return datos.Tables[nombreTablaReal];
        }

        /// <summary>
        /// Each "Tabla.Columna" parameter resolves to its table, in parameter order; missing tables
        /// stay as null entries.
        /// </summary>
        private DataTable[] getDataTablesFrom(string[] parameters, DataSet datos)
        {
            List<DataTable> tables = new List<DataTable>();

            foreach (string parameter in parameters)
            {
                string nombreTabla = parameter.Split('.')[0];
                DataTable dt = getDataTableFrom(nombreTabla, datos);
                tables.Add(dt);
            }

            return tables.ToArray();
        }

        /// <summary>
        /// Aplica una función de validación luego de guardado un campo.
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="funcioncompleta"></param>
        /// <param name="parameters"></param>
        /// <param name="parametros"></param>
        /// <param name="resultado"></param>
        /// <returns></returns>
        private string ValidarLuegoGuardado(DataSet ds, string[] funcioncompleta, string[] parameters, object[] parametros, string resultado)
        {
            // Rules are matched by substring in this order, so a name must be tested before any
            // shorter name it contains. "ValidarExistenciaCampoTablaConFiltros" comes before
            // "ValidarExistenciaCampoTabla", and "ValidarMaxOcurrsByCondicionExt" before
            // "ValidarMaxOcurrs". Only the first match runs.
            if (funcioncompleta[0].Contains("ValidarMontosSegunTipoMoneda"))
            {
                resultado = resultado + ValidarMontosSegunTipoMoneda(funcioncompleta, parameters, parametros, ds);
            }
            else if (funcioncompleta[0].Contains("ValidarCantidadTablaSegunFiltro"))
            {
                resultado = resultado + ValidarCantidadTablaSegunFiltro(funcioncompleta, parameters, parametros, ds);
            }
            else if (funcioncompleta[0].Contains("ValidarCantidadRelacion"))
            {
                resultado = resultado + ValidarCantidadRelacion(funcioncompleta, parameters, parametros, ds);
            }
            else if (funcioncompleta[0].Contains("ValidarSumaIngresadaEnCampoPorSumaFilasEnTabla"))
            {
                resultado = resultado + ValidarSumaIngresadaEnCampoPorSumaFilasEnTabla(funcioncompleta, parameters, parametros, ds);
            }
            else if (funcioncompleta[0].Contains("ValidarExistenciaCampoTablaConFiltros"))
            {
                // Must stay ahead of the next branch, whose name it contains.
                resultado = resultado + ValidarExistenciaCampoTablaConFiltros(funcioncompleta, parameters, parametros, ds);
            }
            else if (funcioncompleta[0].Contains("ValidarExistenciaCampoTabla"))
            {
                resultado = resultado + ValidarExistenciaCampoTabla(funcioncompleta, parameters, parametros, ds);
            }
            else if (funcioncompleta[0].Contains("ValidarExistenciaMinimamenteUnValorEnGrilla"))
            {
                resultado = resultado + ValidarExistenciaMinimamenteUnValorEnGrilla(funcioncompleta, parameters, parametros, ds);
            }
            else if (funcioncompleta[0].Contains("ValidarExistenciaUnicamenteUnValorEnGrilla"))
            {
                resultado = resultado + ValidarExistenciaUnicamenteUnValorEnGrilla(funcioncompleta, parameters, parametros, ds);
            }
            else if (funcioncompleta[0].Contains("ValidarExistenciaCondicionalUnicamenteUnValorEnGrilla"))
            {
                resultado = resultado + ValidarExistenciaCondicionalUnicamenteUnValorEnGrilla(funcioncompleta, parameters, parametros, ds);
            }
            else if (funcioncompleta[0].Contains("ValidarExistenciaCondicionalMinimamenteUnValorEnGrilla"))
            {
                resultado = resultado + ValidarExistenciaCondicionalMinimamenteUnValorEnGrilla(funcioncompleta, parameters, parametros, ds);
            }
            else if (funcioncompleta[0].Contains("ValidarExistenciaCondicionalMaximoUnValorEnGrilla"))
            {
                resultado = resultado + ValidarExistenciaCondicionalMaximoUnValorEnGrilla(funcioncompleta, parameters, parametros, ds);
            }
            else if (funcioncompleta[0].Contains("ValidarExistenciaMinimamenteValorEnGrilla"))
            {
                resultado = resultado + ValidarExistenciaMinimamenteValorEnGrilla(funcioncompleta, parameters, parametros, ds);
            }
            else if (funcioncompleta[0].Contains("ValidarExistenciaConExclusionesEnGrilla"))
            {
                resultado = resultado + ValidarExistenciaConExclusionesEnGrilla(funcioncompleta, parameters, parametros, ds);
            }
            else if (funcioncompleta[0].Contains("ValidarTipoMonedaSegunTipoTransaccion"))
            {
                resultado = resultado + ValidarTipoMonedaSegunTipoTransaccion(funcioncompleta, parameters, parametros, ds);
            }
            else if (funcioncompleta[0].Contains("ValidarMontoMaximo"))
            {
                resultado = resultado + ValidarMontoMaximo(funcioncompleta, parameters, parametros, ds);
            }
            else if (funcioncompleta[0].Contains("ValidarExistenciaUnicoValorEnGrillaPorValorListaGeneralEnPanel"))
            {
                resultado = resultado + ValidarExistenciaUnicoValorEnGrillaPorValorListaGeneralEnPanel(funcioncompleta, parameters, parametros, ds);
            }
            else if (funcioncompleta[0].Contains("ValidarFechaMinima"))
            {
                resultado = resultado + ValidarFechaMinima(funcioncompleta, parameters, parametros, ds);
            }
            else if (funcioncompleta[0].Contains("ValidarLista"))
            {
                resultado = resultado + ValidarLista(funcioncompleta, parameters, parametros, ds);
            }
            else if (funcioncompleta[0].Contains("ValidarCantidadEnGrilla"))
            {
                resultado = resultado + ValidarCantidadEnGrilla(funcioncompleta, parameters, parametros, ds);
            }
            #region Mercado de Capitales
            else if (funcioncompleta[0].Contains("ValidarClientesMercadoCapitales:"))
            {
                // After the client checks, document values in the client table named here must not
                // repeat in the linked-subjects table named here.
                resultado = resultado + ValidarClientesMercadoCapitales(funcioncompleta, parameters, parametros, ds);
                resultado = resultado + ValorUnivocoEnTablas("IDENTIFICACI98N_DE_CLIENTES", "IDENTIFICACI98N_DE_OTROS_SUJETOS_VINCULADOS_A_LA_CUENTA_COMITENTE", "CUIT_CUIL_CDI_CIE88Cliente", "CUIT_CUIL_CDI_CIE88SujetosVinculados", ds);
            }
            else if (funcioncompleta[0].Contains("ValidarSujetosMercadoCapitalesSegunAccion"))
            {
                // The action is the first value in the row dictionary.
                var kv = getKeyValuePair(parametros, 0);
                string valorElem = kv.Value.ToString();
                string nombreGrillaCliente = string.Empty;
                string nombreGrillaSujetosVinculados = string.Empty;
                string colTipoCliente = string.Empty;
                string msj = string.Empty;
                string[] colNaturaleza; 
                string[] colsTipoPersona;
                string grillaCliente = string.Empty;
                string grillaVinculados = string.Empty;
                string colDocumentoCliente = null;
                string colDocumentoVinculado = null;
                 
                // Each action sets its own grids and columns and names the opposite-side grids,
                // which must be empty.
                if (valorElem == "Apertura de cuenta")
                {
                    nombreGrillaCliente = "Tipo_de_acci93n#IDENTIFICACI98N_DE_CLIENTES88Alta";
                    nombreGrillaSujetosVinculados = "Tipo_de_acci93n#IDENTIFICACI98N_DE_OTROS_SUJETOS_VINCULADOS_A_LA_ACCI98N88Alta";

                    colTipoCliente = "Tipo_Cliente88Alta";
                    colsTipoPersona = new[] { "Tipo_de_Persona88AltaCliente" };
                    colNaturaleza = new[] { "Naturaleza_del_v92nculo_con_elX85Xlos_clientes88Alta" };

                    grillaCliente = "IDENTIFICACI98N_DE_CLIENTES88Baja";
                    grillaVinculados = "IDENTIFICACI98N_DE_OTROS_SUJETOS_VINCULADOS_A_LA_ACCI98N88Baja";
                    // Afterwards a human person must exist among the action's client and linked
                    // rows. The client type column is passed as the column whose "fci" value
                    // waives that requirement.
                    msj += ValidarSujetosMercadoCapitales(nombreGrillaCliente, nombreGrillaSujetosVinculados, colTipoCliente, colNaturaleza, colsTipoPersona, ds);

                    string colTipoPersonaVinculado = "Tipo_de_Persona88VinculadoAlta";
                    string[] datosExisteCliente = new[] { nombreGrillaCliente + "." + colsTipoPersona.Single(), nombreGrillaSujetosVinculados + "." + colTipoPersonaVinculado, colTipoCliente };
                    msj += ValidarExistenciaPersonaFisica(datosExisteCliente, ds);
                    colDocumentoCliente = "CUIT_CUIL_CDI_CIE88Alta";
                    colDocumentoVinculado = "CUIT_CUIL_CDI_CIE88VinculadoAlta";
                }
                else if (valorElem == "Cierre de cuenta")
                {
                    nombreGrillaCliente = "Tipo_de_acci93n#IDENTIFICACI98N_DE_CLIENTES88Baja";
                    nombreGrillaSujetosVinculados = "Tipo_de_acci93n#IDENTIFICACI98N_DE_OTROS_SUJETOS_VINCULADOS_A_LA_ACCI98N88Baja";

                    colTipoCliente = "Tipo_Cliente88Baja";
                    colsTipoPersona = new[] { "Tipo_de_Persona88BajaCliente" };
                    colNaturaleza = new[] { "Naturaleza_del_v92nculo_con_elX85Xlos_clientes88Baja" };

                    grillaCliente = "IDENTIFICACI98N_DE_CLIENTES88Alta";
                    grillaVinculados = "IDENTIFICACI98N_DE_OTROS_SUJETOS_VINCULADOS_A_LA_ACCI98N88Alta";
                    msj += ValidarSujetosMercadoCapitales(nombreGrillaCliente, nombreGrillaSujetosVinculados, colTipoCliente, colNaturaleza, colsTipoPersona, ds);

                    string colTipoPersonaVinculado = "Tipo_de_Persona88VinculadoBaja";
                    string[] datosExisteCliente = new[] { nombreGrillaCliente + "." + colsTipoPersona.Single(), nombreGrillaSujetosVinculados + "." + colTipoPersonaVinculado, colTipoCliente };
                    msj += ValidarExistenciaPersonaFisica(datosExisteCliente, ds);
                    colDocumentoCliente = "CUIT_CUIL_CDI_CIE88Baja";
                    colDocumentoVinculado = "CUIT_CUIL_CDI_CIE88VinculadoBaja";
                }
                else if (valorElem == "Alta de condóminos u otros sujetos")
                {
                    nombreGrillaCliente = "Tipo_de_acci93n#IDENTIFICACI98N_DE_CLIENTES88Alta";
                    nombreGrillaSujetosVinculados = "Tipo_de_acci93n#IDENTIFICACI98N_DE_OTROS_SUJETOS_VINCULADOS_A_LA_ACCI98N88Alta";

                    colTipoCliente = "Tipo_Cliente88Alta";
                    colsTipoPersona = new[] { "Tipo_de_Persona88AltaCliente" };
                    colNaturaleza = new[] { "Naturaleza_del_v92nculo_con_elX85Xlos_clientes88Alta" };

                    grillaCliente = "IDENTIFICACI98N_DE_CLIENTES88Baja";
                    grillaVinculados = "IDENTIFICACI98N_DE_OTROS_SUJETOS_VINCULADOS_A_LA_ACCI98N88Baja";
                    // Condominium changes use the "Otro" human-client check in place of the full
                    // client check and do not call ValidarExistenciaPersonaFisica.
                    msj += ValidarSujetosABCodominos(nombreGrillaCliente, nombreGrillaSujetosVinculados, colTipoCliente, colNaturaleza, colsTipoPersona, ds);

                    colDocumentoCliente = "CUIT_CUIL_CDI_CIE88Alta";
                    colDocumentoVinculado = "CUIT_CUIL_CDI_CIE88VinculadoAlta";
                }
                else if (valorElem == "Baja de condóminos u otros sujetos")
                {
                    nombreGrillaCliente = "Tipo_de_acci93n#IDENTIFICACI98N_DE_CLIENTES88Baja";
                    nombreGrillaSujetosVinculados = "Tipo_de_acci93n#IDENTIFICACI98N_DE_OTROS_SUJETOS_VINCULADOS_A_LA_ACCI98N88Baja";

                    colTipoCliente = "Tipo_Cliente88Baja";
                    colsTipoPersona = new[] { "Tipo_de_Persona88BajaCliente" };
                    colNaturaleza = new[] { "Naturaleza_del_v92nculo_con_elX85Xlos_clientes88Baja" };

                    grillaCliente = "IDENTIFICACI98N_DE_CLIENTES88Alta";
                    grillaVinculados = "IDENTIFICACI98N_DE_OTROS_SUJETOS_VINCULADOS_A_LA_ACCI98N88Alta";
                    msj += ValidarSujetosABCodominos(nombreGrillaCliente, nombreGrillaSujetosVinculados, colTipoCliente, colNaturaleza, colsTipoPersona, ds);

                    colDocumentoCliente = "CUIT_CUIL_CDI_CIE88Baja";
                    colDocumentoVinculado = "CUIT_CUIL_CDI_CIE88VinculadoBaja";
                }
                else
                {
                    // An unknown action leaves the grid names empty and the document columns null,
                    // so the uniqueness check below is skipped.
                    msj = msj + "La función ValidarSujetosMercadoCapitalesSegunAccion posee parámetros incorrectos.";
                }

                // Built as ":A,B" because ValidarCondicionContraria reads its grid list after the
                // ':'.
                string[] datosDDJJ = new[] { string.Format(":{0},{1}", grillaCliente, grillaVinculados) };

                // Any rows in the opposite-side grids give a message naming them.
                msj = msj + ValidarCondicionContraria(datosDDJJ, ds);

                if (!string.IsNullOrEmpty(colDocumentoCliente))
                {
                    msj += ValorUnivocoEnTablas(nombreGrillaCliente, nombreGrillaSujetosVinculados, colDocumentoCliente, colDocumentoVinculado, ds);
                }

                resultado += msj;
            }
            #endregion
            else if (funcioncompleta[0].Contains("ValidarExistenciaPersonaFisica"))
            {
                resultado = resultado + ValidarExistenciaPersonaFisica(parameters, ds);
            }
            else if (funcioncompleta[0].Contains("ValidarExclusionValores"))
            {
                resultado = resultado + ValidarExclusionValores(funcioncompleta, parameters, parametros);
            }
            else if (funcioncompleta[0].Contains("valorMinimo:"))
            {
                // These checks run only when the row has the element's column; other rows give an
                // empty dictionary and add nothing.
                if (parametros != null && parametros[0] != null && (parametros[0] as Dictionary<string, object>).Count > 0)
                {
                    resultado = resultado + valorMinimo(funcioncompleta, parametros, ds);
                }
            }
            else if (funcioncompleta[0].Contains("valorMaximo:"))
            {
                if (parametros != null && parametros[0] != null && (parametros[0] as Dictionary<string, object>).Count > 0)
                {
                    resultado = resultado + valorMaximo(funcioncompleta, parametros, ds);
                }
            }
            else if (funcioncompleta[0].Contains("ValidationExpression:"))
            {
                if (parametros != null && parametros[0] != null && (parametros[0] as Dictionary<string, object>).Count > 0)
                {
                    resultado = resultado + ValidationExpression(funcioncompleta, parametros, ds);
                }
            }
            else if (funcioncompleta[0].Contains("ValidarPrimaSeguros"))
            {
                // The table handed to GestorValidaciones is the part of parameters[1] before '.',
                // which may be written "X#Tabla".
                string tbl = parameters[1].Split('.')[0];
                DataTable dt = getDataTableFrom(tbl, ds);
                resultado = resultado + GestorValidaciones.GetInstance.ValidarPrimaSeguros(dt, parameters, parametros);
            }
            else if (funcioncompleta[0].Contains("ValidarValorAsegurado"))
            {
                string tbl = parameters[1].Split('.')[0];
                DataTable dt = getDataTableFrom(tbl, ds);
                resultado = resultado + GestorValidaciones.GetInstance.ValidarValorAsegurado(dt, parameters, parametros);
            }
            else if (funcioncompleta[0].Contains("ValidarDuplicados"))
            {
                DataTable[] dtables = getDataTablesFrom(parameters, ds);
                string[] columnas = GestorValidaciones.GetInstance.ParseColumns(parameters);

                resultado = resultado + GestorValidaciones.GetInstance.ValidarDuplicados(dtables, columnas);
            }
            else if (funcioncompleta[0].Contains("ValidarUnicidad"))
            {
                resultado = resultado + GestorValidaciones.GetInstance.ValidarUnicidad(parameters, parametros);
            }
            else if (funcioncompleta[0].Contains("ValidarMaxOcurrsByCondicionExt"))
            {
                // This branch reads its table from parameters[2] and must stay ahead of
                // "ValidarMaxOcurrs".
                string tbl = parameters[2].Split('.')[0];
                DataTable dt = getDataTableFrom(tbl, ds);
                resultado = resultado + GestorValidaciones.GetInstance.ValidarMaxOcurrsByCondicionExt(dt, parameters, parametros);
            }
            else if (funcioncompleta[0].Contains("ValidarMaxOcurrs"))
            {
                string tbl = parameters[0].Split('.')[0];
                DataTable dt = getDataTableFrom(tbl, ds);
                resultado = resultado + GestorValidaciones.GetInstance.ValidarMaxOcurrs(dt, parameters);
            }
            else if (funcioncompleta[0].Contains("ValidarTotalPorSumatoria"))
            {
                string tbl = parameters[1].Split('.')[0];
                DataTable dt = getDataTableFrom(tbl, ds);
                resultado = resultado + GestorValidaciones.GetInstance.ValidarTotalPorSumatoria(dt, parameters, parametros);
            }
            else if (funcioncompleta[0].Contains("ValidarMinSmvm"))
                resultado = resultado + GestorValidaciones.GetInstance.ValidarMinSmvm(parameters, parametros);
            else if (funcioncompleta[0].Contains("ValidarVinculoConAsegurado"))
                resultado = resultado + GestorValidaciones.GetInstance.ValidarVinculoConAsegurado(parameters, parametros);
            else if (funcioncompleta[0].Contains("ValidarRolRescateAnticipado"))
                resultado = resultado + GestorValidaciones.GetInstance.ValidarRolRescateAnticipado(parameters, parametros);
            else if (funcioncompleta[0].Contains("ValidarTipoPersonaSegunRol"))
                resultado = resultado + GestorValidaciones.GetInstance.ValidarTipoPersonaSegunRol(parameters, parametros);
            else if (funcioncompleta[0].Contains("ValidarFechas"))
            {
                string tbl = parameters[1].Split('.')[0];
                DataTable _dt = getDataTableFrom(tbl, ds);
                resultado = resultado + GestorValidaciones.GetInstance.ValidarFechasTbl(parameters, parametros, _dt);
            }
            // A name that matches no branch returns resultado unchanged.
            return resultado;
        }

        /// <summary>
        /// The bound is the text after ':' in the rule, so "LuegoGuardado?valorMinimo:10" gives 10;
        /// the checked value is the first row-dictionary entry.
        /// </summary>
        private string valorMinimo(string[] funcioncompleta, object[] parametros, DataSet ds)
        {
            if (parametros.Count() != 1)
            {
                return "Cantidad de parámetros invalida para valorMinimo";
            }

            var kv = getKeyValuePair(parametros, 0);
            string nombreElementoAValidar = kv.Key;

            // Commas become the invariant '.', so "9,99" reads as 9.99. "1.234,5" becomes
            // "1.234.5", which does not parse and yields the schema message.
            string valorElementoAValidar = kv.Value.ToString().Replace(",", CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);

            // Empty values are not checked.
            if (string.IsNullOrEmpty(valorElementoAValidar))
            {
                return string.Empty;
            }

            string valorMinimoString = funcioncompleta[0].Split('|')[0].Split(':')[1];
            valorMinimoString = valorMinimoString.Replace(",", CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
            // The bound goes through Parse, so a bound that is not a number throws, and
            // AplicarFunciones returns that error alone.
            decimal valorMinimo = decimal.Parse(valorMinimoString, NumberStyles.Any,CultureInfo.InvariantCulture);

            decimal valorElemento = 0;
            if (!decimal.TryParse(valorElementoAValidar, NumberStyles.Any, CultureInfo.InvariantCulture, out valorElemento))
                return string.Format("Atributo valorMinimo mal seteado en Schema para el elemento {0}", nombreElementoAValidar);

            // With a bound of 10, "9,99" fails and "10" passes.
            if (valorMinimo > valorElemento)
                return string.Format("Elemento <{0}> posee un valor menor al permitido ({1})", nombreElementoAValidar, valorMinimo);

            return string.Empty;
        }

        /// <summary>
        /// Mirrors valorMinimo with an upper bound: with a bound of 100, "100,01" fails and "100"
        /// passes.
        /// </summary>
        private string valorMaximo(string[] funcioncompleta, object[] parametros, DataSet ds)
        {
            if (parametros.Count() != 1)
            {
                return "Cantidad de parámetros invalida para valorMaximo";
            }

            var kv = getKeyValuePair(parametros, 0);
            string nombreElementoAValidar = kv.Key;

            string valorElementoAValidar = kv.Value.ToString().Replace(",", CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);

            if (string.IsNullOrEmpty(valorElementoAValidar))
            {
                return string.Empty;
            }

            string valorMaximoString = funcioncompleta[0].Split('|')[0].Split(':')[1];
            valorMaximoString = valorMaximoString.Replace(",", CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
            decimal valorMaximo = decimal.Parse(valorMaximoString, NumberStyles.Any, CultureInfo.InvariantCulture);

            decimal valorElemento = 0;
            if (!decimal.TryParse(valorElementoAValidar, NumberStyles.Any, CultureInfo.InvariantCulture, out valorElemento))
                return string.Format("Atributo valorMaximo mal seteado en Schema para el elemento {0}", nombreElementoAValidar);

            if (valorMaximo < valorElemento)
                return string.Format("Elemento <{0}> posee un valor máximo al permitido ({1})", nombreElementoAValidar, valorMaximo);

            return string.Empty;
        }

        /// <summary>
        /// Tests the first row-dictionary value against the pattern between the first and second
        /// ':' of the rule; a ':' inside the pattern ends it at that point.
        /// </summary>
        private string ValidationExpression(string[] funcioncompleta, object[] parametros, DataSet ds)
        {
            if (parametros.Count() != 1)
            {
                return "Cantidad de parámetros invalida para validarExpresion";
            }

            var kv = getKeyValuePair(parametros, 0);
            string nombreElementoAValidar = kv.Key;

            string valorElementoAValidar = kv.Value.ToString();

            if (string.IsNullOrEmpty(valorElementoAValidar))
            {
                return string.Empty;
            }

            string expReg = funcioncompleta[0].Split('|')[0].Split(':')[1];
            // Restores the '|' that ChequearCustomProperties required to be written as "##".
            expReg = expReg.Replace("##", "|");
            // Empty values never reach GestorValidaciones.ValidarExpresionRegular, so optional
            // fields pass.
            if (!GestorValidaciones.ValidarExpresionRegular(valorElementoAValidar, expReg))
                return string.Format("El campo <{0}> con valor [{1}] posee formato incorrecto.", FormatearLabel(nombreElementoAValidar), valorElementoAValidar);

            return string.Empty;
        }

        /// <summary>
        /// Lists the grids named after ':' and separated by ',' that hold rows; any such grid
        /// counts as unexpected data. ":A,B" with rows only in B gives "…&lt;B&gt;", and with rows
        /// in both gives "&lt;A&gt;,&lt;B&gt;".
        /// </summary>
        private string ValidarCondicionContraria(string[] funcioncompleta, DataSet ds)
        {
            string msj = string.Empty;
            string nombreGrilla;
           
            List<string> grillaDatos = new List<string>();

            string funcion = funcioncompleta[0].Split('|')[0].Split(':')[1];
            string[] grillas = funcion.Split(',');

            foreach (var grilla in grillas)
            {
                // Missing grids count as empty.
                DataTable dtGrilla = getDataTableFrom(grilla, ds);
                if (dtGrilla != null && dtGrilla.Rows.Count > 0)
                {
                    grillaDatos.Add(grilla);
                }
            }
            if (grillaDatos.Count > 0)
            {
                nombreGrilla = string.Join(">,<", grillaDatos.ToArray());
                msj = string.Format("Existen elementos condicionales no válidos. No se esperan los elementos: <{0}>", nombreGrilla);
            }

            return msj;
        }

        /// <summary>
        /// Maps each parameter text to a value for one row. A table name gives that table, and
        /// "T-X-C" gives the text of column C in T's first row. "A-B" gives table B if it exists,
        /// else column B of A's first row, else column B of this row under the key "B". "K#T" gives
        /// table T under key K, and a plain name gives this row's column when present. Any
        /// exception returns null.
        /// </summary>
        public Dictionary<string, object> GetDataFromRow(DataRow dr, string[] parametros)
        {
            try
            {
                // For a row of Detalle, "Monto,Datos-Moneda,Pre#Grilla" yields Monto from this
                // row, Moneda from the first row of Datos under the key "Datos-Moneda", and the
                // table Grilla under "Pre".
                Dictionary<string, object> parameters = new Dictionary<string, object>();

                foreach (string item in parametros)
                {
                    // Table names are tested before any splitting, so a table named "A-B" is
                    // returned whole.
                    if (dr.Table.DataSet.Tables.Contains(item))
                    {
                        parameters.Add(item, dr.Table.DataSet.Tables[item]);
                        continue;
                    }

                    // '-' forms take precedence over '#', so "A-B#C" is read as two '-' parts.
                    string[] s = item.Split('-');

                    string[] r = item.Split('#');

                    if (s.Length == 3)
                    {
                        // With three parts, the middle one is ignored.
                        DataTable t = dr.Table.DataSet.Tables[s[0]];
                        if (t != null)
                        {
                            // An empty table makes Rows[0] throw, and the whole dictionary becomes
                            // null.
                            DataRow d = t.Rows[0];
                            parameters.Add(item, (d[s[2]]).ToString());
                        }
                    }
                    else if (s.Length == 2)
                    {
                        if (dr.Table.DataSet.Tables.Contains(s[1]))
                        {
                            parameters.Add(item, dr.Table.DataSet.Tables[s[1]]);
                        }
                        else
                        {
                            DataTable t = dr.Table.DataSet.Tables[s[0]];
                            if (t != null)
                            {
                                DataRow d = t.Rows[0];
                                parameters.Add(item, (d[s[1]]).ToString());
                            }
                            else
                            {
                                // Keyed by the column name rather than the full text, so
                                // "Otro-Monto" yields the key "Monto".
                                parameters.Add(s[1], (dr[s[1]]).ToString());
                            }
                        }
                    }
                    else if (r.Length == 2)
                    {
                        parameters.Add(r[0], dr.Table.DataSet.Tables[r[1]]);
                    }
                    else if (s.Length == 1)
                    {
                        // Plain names that are not columns of the row's table are left out, so the
                        // dictionary may end up empty.
                        DataColumnCollection dcc = dr.Table.Columns;
                        if (dcc.Contains(s[0]))
                        {
                            parameters.Add(item, (dr[s[0]]).ToString());
                        }
                    }
                }

                return parameters;
            }
            catch (Exception)
            {
                // Callers see null, and AplicarFunciones then skips dynamic rules for that row.
                return null;
            }
        }

        /// <summary>
        /// A table-level variant: it handles table names, "A-B" as column B of A's first row, and
        /// "K#T" as table T under key K. Three-part and plain names are ignored, and any exception
        /// returns null.
        /// </summary>
        public Dictionary<string, object> GetDataFromRowComplete(DataTable table, string[] parametros)
        {
            try
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();

                foreach (string item in parametros)
                {
                    if (table.DataSet.Tables.Contains(item))
                    {
                        parameters.Add(item, table.DataSet.Tables[item]);
                        continue;
                    }

                    string[] s = item.Split('-');

                    string[] r = item.Split('#');

                    if (s.Length == 2)
                    {
                        // A must be a table with at least one row; otherwise the exception returns
                        // null.
                        DataRow d = table.DataSet.Tables[s[0]].Rows[0];
                        parameters.Add(item, (d[s[1]]).ToString());
                    }
                    else if (r.Length == 2)
                    {
                        parameters.Add(r[0], table.DataSet.Tables[r[1]]);
                    }
                }

                return parameters;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the trimmed text; every label in the messages passes through here.
        /// </summary>
        private string FormatearLabel(string str)
        {
            return string.Format("{0}", str.Trim());
        }

        /// <summary>
        /// Searches the tables in DataSet order and reads the first row of the first one that has
        /// the column. An empty table there throws, and no such column returns null.
        /// </summary>
        private string ObtenerValorElemento(DataSet ds, string elemento)
        {
            foreach (DataTable dt in ds.Tables)
            {
                if (dt.Columns.Contains(elemento))
                {
                    return (dt.Rows[0][dt.Columns.IndexOf(elemento)].ToString());
                }
            }
            return null;

        }

        /// <summary>
        /// Collects the rows where the column is not empty, from every table that has it, in table
        /// order and then row order.
        /// </summary>
        private IList<DataRow> ObtenerFilas(DataSet ds, string elemento)
        {
            List<DataRow> lista = new List<DataRow>();
            foreach (DataTable dt in ds.Tables)
            {
                if (dt.Columns.Contains(elemento))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (!string.IsNullOrEmpty(dr[dt.Columns.IndexOf(elemento)].ToString()))
                        {
                            lista.Add(dr);
                        }
                    }
                }
            }
            return lista;

        }


        #region Proxy
        /// <summary>
        /// Sets WebRequest.DefaultWebProxy for the whole process from appSettings. "Default" uses
        /// the system proxy, "Manual" builds one from ProxyName, ProxyPort, ProxyUser and
        /// ProxyPass, and any other value, a missing key included, turns the proxy off.
        /// </summary>
        public void GetProxyInfo()
        {
            try
            {
                string proxy = ConfigurationManager.AppSettings["Proxy"];

                if (proxy == "Default")
                {
                    WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
                }
                else if (proxy == "Manual")
                {
                    string ProxyName = ConfigurationManager.AppSettings["ProxyName"];
                    int ProxyPort = 0;
                    // An empty port becomes 0, while a missing key is null, passes this test and
                    // makes int.Parse throw.
                    if (ConfigurationManager.AppSettings["ProxyPort"] != "")
                        ProxyPort = int.Parse(ConfigurationManager.AppSettings["ProxyPort"]);

                    string ProxyUser = ConfigurationManager.AppSettings["ProxyUser"];
                    string ProxyPass = ConfigurationManager.AppSettings["ProxyPass"];

                    WebProxy wp = new WebProxy(ProxyName, ProxyPort);

                    // Credentials are set only when ProxyUser is not empty.
                    if (ProxyUser != "")
                    {
                        wp.Credentials = new NetworkCredential(ProxyUser, ProxyPass);
                    }

                    WebRequest.DefaultWebProxy = wp;
                }
                else
                {
                    WebRequest.DefaultWebProxy = null;
                }
            }
            catch (Exception ex)
            {
                // The original exception is logged through GestorErrores, and the caller receives
                // a generic message.
                GestorErrores.RegistrarErrorUI(ex);
                throw new Exception("Error al cargar los datos del Servidor Proxy. Verifique los datos del mismo en la configuración del SROMasivo e intente nuevamente.");
            }
        }
        #endregion

        #region ZIP

        /// <summary>
        /// Reverses Zip: the Base64 text's first four bytes hold the length of the UTF-8 text, and
        /// the rest is GZip data.
        /// </summary>
        public static string UnZip(string compressedText)
        {
            byte[] gZipBuffer = Convert.FromBase64String(compressedText);
            using (var memoryStream = new MemoryStream())
            {
                // BitConverter uses the machine's byte order, the same one Zip wrote with.
                int dataLength = BitConverter.ToInt32(gZipBuffer, 0);
                // Skips the four length bytes and rewinds below, so GZipStream reads from the
                // start of the compressed data.
                memoryStream.Write(gZipBuffer, 4, gZipBuffer.Length - 4);

                // The buffer is sized from the stored length, so the decoded text has exactly that
                // many bytes.
                var buffer = new byte[dataLength];

                memoryStream.Position = 0;
                using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
                {
                    gZipStream.Read(buffer, 0, buffer.Length);
                }

                // Decoded as UTF-8, matching Zip.
                return Encoding.UTF8.GetString(buffer);
            }
        }

        /// <summary>
        /// Compresses the UTF-8 bytes with GZip and prefixes the uncompressed byte count. "hola"
        /// has 4 bytes, so on a little-endian machine the output starts with bytes 04 00 00 00.
        /// </summary>
        public static string Zip(string text)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(text);
            var memoryStream = new MemoryStream();
            // leaveOpen keeps the MemoryStream usable after the GZipStream is disposed, which is
            // when the end of the compressed data is written.
            using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Compress, true))
            {
                gZipStream.Write(buffer, 0, buffer.Length);
            }

            // Rewound so the whole compressed content is read back into gZipBuffer.
            memoryStream.Position = 0;

            var gZipBuffer = new byte[memoryStream.Length];
            memoryStream.Read(gZipBuffer, 0, gZipBuffer.Length);

            var buffer1 = new byte[gZipBuffer.Length + 4];
            Buffer.BlockCopy(gZipBuffer, 0, buffer1, 4, gZipBuffer.Length);
            // The length prefix fills the first four bytes, ahead of the compressed data copied
            // behind it.
            Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, buffer1, 0, 4);

            return Convert.ToBase64String(buffer1);
        }
        #endregion
    }
}

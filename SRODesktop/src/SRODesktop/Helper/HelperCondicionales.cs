/*
 * Builds conditional field rules from annotated XML schemas and then checks a DataSet loaded from
 * an XML document against them. GetCondicionesXSchema parses a schema text and walks every global
 * element depth first. For each schema name it records three things: which elements head a
 * conditional group, which values of a head trigger which condition label, and which fields are
 * required under each label. The single shared instance keeps these rows in dsCondicionesXSchemas
 * across calls. A schema therefore has to be loaded under a name before CheckCondicionesPorXML is
 * called with that name, or no groups match and nothing is checked. A check stops at the first
 * broken rule by throwing an exception whose message names the group, its value and the field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml.Schema;
using System.IO;

namespace SRODesktop.Helper
{
    public sealed class HelperCondicionales
    {
        /// <summary>
        /// Created when the type is initialized; the private constructor keeps other code from
        /// making another, so every caller shares the rules loaded into it.
        /// </summary>
        private static readonly HelperCondicionales _instance = new HelperCondicionales();
        /// <summary>
        /// Set at the start of each GetCondicionesXSchema call and read when every rule row is
        /// added, so each row is tagged with the name of the schema being loaded.
        /// </summary>
        string NombreSchema;

        /// <summary>
        /// Condiciones de todos los xml
        /// dataSet que contiene todas las condiciones para chequear,
        /// se chequea al momento de generar el xml
        /// </summary>
        private DataSet dsCondicionesXSchemas = new DataSet();

        /// <summary>
        /// Builds the three rule tables. schemasGrupos lists group heads,
        /// schemasGruposCondicionales maps a head value to a condition label, and
        /// schemasGruposCondCamposObligatorios lists the fields required under a label. Columns
        /// added by name alone are of type string, which the Field&lt;string&gt; reads in
        /// CheckCondicionesPorXML rely on.
        /// </summary>
        private HelperCondicionales()
        {
            DataTable schemasGrupos = new DataTable("schemasGrupos");
            schemasGrupos.Columns.Add("Esquema");
            schemasGrupos.Columns.Add("GrupoCondicional");

            DataTable schemasGruposCondicionales = new DataTable("schemasGruposCondicionales");
            schemasGruposCondicionales.Columns.Add("Esquema");
            schemasGruposCondicionales.Columns.Add("GrupoCondicional");
            schemasGruposCondicionales.Columns.Add("Valor");
            schemasGruposCondicionales.Columns.Add("Condicion");

            DataTable schemasGruposCondCamposObligatorios = new DataTable("schemasGruposCondCamposObligatorios");
            schemasGruposCondCamposObligatorios.Columns.Add("Esquema");
            schemasGruposCondCamposObligatorios.Columns.Add("GrupoCondicional");
            schemasGruposCondCamposObligatorios.Columns.Add("CampoObligatorio");
            schemasGruposCondCamposObligatorios.Columns.Add("Condicion");


            // The table names given here are the keys every later lookup uses to find these
            // tables.
            dsCondicionesXSchemas.Tables.Add(schemasGrupos);
            dsCondicionesXSchemas.Tables.Add(schemasGruposCondicionales);
            dsCondicionesXSchemas.Tables.Add(schemasGruposCondCamposObligatorios);
        }

        public static HelperCondicionales GetInstance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Rows are only ever appended. Loading the same schema twice under one name doubles its
        /// rows, and a value with two label rows takes neither branch of CheckCondicionesPorXML,
        /// which acts only on exactly one or zero matches.
        /// </summary>
        public void GetCondicionesXSchema(string xmlschema, string nombreSchema)
        {
            NombreSchema = nombreSchema;

            // Closed in the finally block whether parsing succeeds or not.
            StringReader schemaReader = new StringReader(xmlschema);
            try
            {
                    XmlSchemaSet schemaSet = new XmlSchemaSet();
                    // With a null validation handler, a malformed schema makes Read throw, and
                    // that exception is replaced by the generic one below.
                    schemaSet.Add(XmlSchema.Read(schemaReader, null));
                        // Compile fills post-compilation properties such as ElementSchemaType and
                        // ContentTypeParticle; the walk depends on them and would find them null
                        // without this step.
                        schemaSet.Compile();

                        // Keeps the last schema the set enumerates. With the single schema added
                        // above, that is the one just read.
                        XmlSchema xmlSchema = null;
                        foreach (XmlSchema schema in schemaSet.Schemas())
                        {
                            xmlSchema = schema; 
                        }

                        // Only global elements start the walk; nested elements are reached by
                        // recursion in CargarElementoXML.
                        foreach (XmlSchemaObject element in xmlSchema.Elements.Values)
                        {
                            this.CargarElementoXML(element);
                        }
            }
            catch
            {
                // Any failure in reading, compiling or walking, including one raised by the
                // annotation handling, reaches the caller with only this fixed message.
                throw new Exception("Error al procesar las Condiciones del esquema");
            }
            finally
            {
                // Closing the reader in finally also runs when the exception above is thrown.
                schemaReader.Close();
            }
        }

        /// <summary>
        /// Walks the elements depth first, through the sequences, choices and alls of each
        /// particle.
        /// </summary>
        private void CargarElementoXML(XmlSchemaObject element)
        {
            // The element's own annotations are recorded before its children are visited, so the
            // walk is preorder.
            try
            {
                //se carga la Condicion si la tiene
                this.ChequearGrupoCondicional(element as XmlSchemaElement);
                //se obtiene los elementos hijos de todos los grupos dentro del Complex element
                XmlSchemaComplexType complex = (element as XmlSchemaElement).ElementSchemaType as XmlSchemaComplexType;
                // Elements with a simple type have no complex type and are not descended into;
                // complex types whose content is not a sequence, choice or all are skipped as
                // well.
                if (complex != null)
                {
                    // The content type particle also holds what an extension takes from its base.
                    if (complex.ContentTypeParticle is XmlSchemaGroupBase)
                    {
                        // ElementosDe flattens nested groups, so each recursive call receives an
                        // element and never a group.
                        foreach (XmlSchemaObject child in ElementosDe(complex.ContentTypeParticle))
                        {
                            this.CargarElementoXML(child);
                        }
                    }
                }
            }
            catch
            {
                // Rethrows unchanged; GetCondicionesXSchema replaces the exception with its own
                // message.
                throw;
            }
        }

        /// <summary>
        /// The elements of a particle, including those of the sequences, choices and alls nested
        /// in it; a wildcard holds none.
        /// </summary>
        internal static IEnumerable<XmlSchemaElement> ElementosDe(XmlSchemaParticle particula)
        {
            // Example: a sequence holding element a, a choice of b and c, and an any wildcard
            // yields a, b, c; the wildcard yields an empty array.
            XmlSchemaGroupBase grupo = particula as XmlSchemaGroupBase;
            if (grupo != null)
            {
                // SelectMany recurses into each child particle and runs lazily, only when the
                // caller enumerates the result.
                return grupo.Items.Cast<XmlSchemaParticle>().SelectMany(ElementosDe);
            }
            return particula is XmlSchemaElement ? new[] { (XmlSchemaElement)particula } : new XmlSchemaElement[0];
        }

        /// <summary>
        /// Reads the element's xs:documentation entries by their source attribute. The
        /// "grupocondicional" text names the group, "condicional" gives the label and "obligatorio"
        /// marks a required field. Example: a head tipoDoc carries grupocondicional tipoDoc. A
        /// member cuit carrying grupocondicional tipoDoc, obligatorio and condicional condicional2
        /// adds the row (schema, tipoDoc, cuit, condicional2).
        /// </summary>
        private void ChequearGrupoCondicional(XmlSchemaElement elem)
        {
            string grupoCondicional = "";
            string condicion = "";
            bool obligatorioCondicional = false;
            if (elem.Annotation != null)
            {
                foreach (XmlSchemaObject item in elem.Annotation.Items)
                {
                    // Annotations are expected to hold only documentation items; an appinfo item
                    // fails this cast and aborts the whole schema load.
                    XmlSchemaDocumentation doc = (XmlSchemaDocumentation)item;
                    if (doc.Source == "grupocondicional")
                    {
                        // This markup is read without a length check, so a grupocondicional entry
                        // must carry text. OuterXml of a text node is the text itself.
                        grupoCondicional = doc.Markup[0].OuterXml;
                    }

                    // A condicional entry with no content leaves condicion empty; the default
                    // label is then applied when the required row is written.
                    if ((doc.Source == "condicional")
                        && (doc.Markup.Count() > 0))
                    {
                        condicion = doc.Markup[0].OuterXml;
                    }

                    if (doc.Source == "obligatorio")
                    {
                        obligatorioCondicional = true;
                    }
                }

                // An element with no group text adds no rules at all.
                if (!string.IsNullOrEmpty(grupoCondicional))
                {
                    // An element that names itself as its group is the group head; any other
                    // element that names a group is a member of that group.
                    if (grupoCondicional == elem.Name)
                    {
                        this.GetElementoCondicional(elem);
                    }
                    else
                    {
                        // Members without an obligatorio entry add nothing.
                        if (obligatorioCondicional)
                        {
                            // The default "condicional" label is the same one
                            // GetElementoCondicional gives to a boolean head's true value and to
                            // facets whose condicional entry is empty. An unlabeled required field
                            // therefore applies to those values.
                            string condicionEncontrada = "condicional";
                            if (!string.IsNullOrEmpty(condicion))
                            {
                                condicionEncontrada = condicion;
                            }
                            DataRow rowcamposObligatorios = dsCondicionesXSchemas.Tables["schemasGruposCondCamposObligatorios"].NewRow();
                            rowcamposObligatorios["Esquema"] = this.NombreSchema;
                            rowcamposObligatorios["GrupoCondicional"] = grupoCondicional;
                            rowcamposObligatorios["CampoObligatorio"] = elem.Name;
                            rowcamposObligatorios["Condicion"] = condicionEncontrada;
                            dsCondicionesXSchemas.Tables["schemasGruposCondCamposObligatorios"].Rows.Add(rowcamposObligatorios);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records the head itself, then the head values that trigger a label.
        /// </summary>
        private void GetElementoCondicional(XmlSchemaElement elem)
        {
            DataRow rowCondicionales = dsCondicionesXSchemas.Tables["schemasGrupos"].NewRow();
            rowCondicionales["Esquema"] = this.NombreSchema;
            rowCondicionales["GrupoCondicional"] = elem.Name;
            dsCondicionesXSchemas.Tables["schemasGrupos"].Rows.Add(rowCondicionales);

            // Reads the compiled value type, so an element of type xs:boolean takes the first
            // branch.
            Type tipoValor = elem.ElementSchemaType.Datatype.ValueType;
            if (tipoValor == typeof(bool))
            {
                // For a boolean head, only bool.TrueString ("True") triggers the default label. A
                // cell matches it when its ToString() gives "True", as a bool column's does, while
                // any other value finds no label.
                DataRow rowValor = dsCondicionesXSchemas.Tables["schemasGruposCondicionales"].NewRow();
                rowValor["Esquema"] = this.NombreSchema;
                rowValor["GrupoCondicional"] = elem.Name;
                rowValor["Valor"] = bool.TrueString;
                rowValor["Condicion"] = "condicional";
                dsCondicionesXSchemas.Tables["schemasGruposCondicionales"].Rows.Add(rowValor);
            }
            else
            {
                // SchemaType holds only an inline anonymous type. A head that refers to a named
                // type gets its group row but no value rows, so all of its values later fall into
                // the no-label branch.
                if (elem.SchemaType != null)
                {
                    // The exact type check is followed by a cast of the content to a restriction,
                    // so the inline type must be a restriction and not a list or union.
                    if (elem.SchemaType.GetType() == typeof(XmlSchemaSimpleType))
                    {
                        XmlSchemaObjectEnumerator enumerator = ((elem.SchemaType as XmlSchemaSimpleType).Content as XmlSchemaSimpleTypeRestriction).Facets.GetEnumerator();
                        // Every facet is visited, but only facets carrying a condicional
                        // annotation produce a row; in practice these are the enumeration values.
                        while (enumerator.MoveNext())
                        {
                            XmlSchemaFacet xmlenu = (XmlSchemaFacet)enumerator.Current;
                            string condicionEncontrada = "";
                            if (xmlenu.Annotation != null)
                            {
                                foreach (XmlSchemaObject item in xmlenu.Annotation.Items)
                                {
                                    XmlSchemaDocumentation doc = (XmlSchemaDocumentation)item;
                                    if (doc.Source == "condicional")
                                    {
                                        if (doc.Markup.Length > 0)
                                        {
                                            condicionEncontrada = doc.Markup[0].OuterXml;
                                        }
                                        else
                                        {
                                            // Empty condicional markup falls back to the default
                                            // label, matching unlabeled required fields.
                                            condicionEncontrada = "condicional";
                                        }
                                    }
                                }
                            }
                            // Example: enumeration values 1 labeled condicional1, 2 labeled
                            // condicional2 and 3 unannotated add rows for 1 and 2 only, and a
                            // later value of 3 takes the no-label branch.
                            if (!string.IsNullOrEmpty(condicionEncontrada))
                            {
                                DataRow rowValor = dsCondicionesXSchemas.Tables["schemasGruposCondicionales"].NewRow();
                                rowValor["Esquema"] = this.NombreSchema;
                                rowValor["GrupoCondicional"] = elem.Name;
                                rowValor["Valor"] = xmlenu.Value;
                                rowValor["Condicion"] = condicionEncontrada;
                                dsCondicionesXSchemas.Tables["schemasGruposCondicionales"].Rows.Add(rowValor);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each head of the named schema, each table with a column of that name and each row,
        /// the label for the row's head value is looked up. With exactly one label, the fields
        /// required under it must be filled, and those required under the other numbered labels
        /// must be empty. With no label, the fields under the plain "condicional" label must be
        /// empty. Two or more labels check nothing.
        /// </summary>
        public void CheckCondicionesPorXML(DataSet dsXML, string nombreSchema)
        {
            try
            {

                /// Obtiene todos los grupos condicionales del schema
                List<string> gruposCondicionales = dsCondicionesXSchemas.Tables["schemasGrupos"]
                                                            .AsEnumerable()
                                                            .Where(cond => cond.Field<string>("Esquema") == nombreSchema)
                                                            .Select(cond => cond.Field<string>("GrupoCondicional"))
                                                            .ToList();

                /// por cada grupo condicional obtenemos que tenga un valor en el dataset del XML
                /// y chequeamos las condiciones que deben cumplirse con el valor del grupo condicional
                /// que se encuentre en el dataset de XML
                foreach (var grupoCondicional in gruposCondicionales)
                {
                    foreach (DataTable item in dsXML.Tables)
                    {
                        // Tables without the head column are skipped, so a group is checked only
                        // where its head appears.
                        if (item.Columns.Contains(grupoCondicional))
                        {
                            foreach(DataRow drow in item.Rows)
                            {
                                /// se obtiene la condicion (para dependeidentes o obligatorios condiconales) por el valor
                                /// del grupo condicional
                                List<string> condicionesEncontradas =
                                    dsCondicionesXSchemas.Tables["schemasGruposCondicionales"]
                                                    .AsEnumerable()
                                                    .Where(cond => cond.Field<string>("Esquema") == nombreSchema 
                                                        && cond.Field<string>("GrupoCondicional") == grupoCondicional
                                                        && cond.Field<string>("Valor") == drow[grupoCondicional].ToString())
                                                    .Select(cond => cond.Field<string>("Condicion"))
                                                    .ToList();

                                /// si encontro una condicion chequea los campos obligatorios que deben tener o no algun valor
                                if (condicionesEncontradas.Count == 1)
                                {
                                    // Stored labels are compared exactly, with no trimming or case
                                    // change, in the required-field lookup that follows.
                                    string condicionABuscar = condicionesEncontradas[0];

                                    List<string> camposObligatorios =
                                    dsCondicionesXSchemas.Tables["schemasGruposCondCamposObligatorios"]
                                                    .AsEnumerable()
                                                    .Where(cond => cond.Field<string>("Esquema") == nombreSchema
                                                        && cond.Field<string>("GrupoCondicional") == grupoCondicional
                                                        && cond.Field<string>("Condicion") == condicionABuscar)
                                                    .Select(cond => cond.Field<string>("CampoObligatorio"))
                                                    .ToList();

                                    /// se debe recorrer todos los campos obligatorios y obtenerlo
                                    /// del dataset del xml, buscando dentro de cada tabla si se encuentra la columna
                                    foreach (string campoObligatorio in camposObligatorios)
                                    {
                                        string mensajeError = "Si completo el campo: " + grupoCondicional + " con el valor: "
                                            + drow[grupoCondicional].ToString() + ", entonces debe completar"; 
                                        // A DBNull cell gives an empty string from ToString(), so
                                        // a null value counts as not filled.
                                        if ((item.Columns.Contains(campoObligatorio)) && (string.IsNullOrEmpty(drow[campoObligatorio].ToString())))
                                        {
                                                throw new Exception(mensajeError + " el campo: " + campoObligatorio + ".");
                                        }
                                        else
                                        {
                                            /// si no lo encuentra en la columna puede que sea una tabla
                                            /// obligatoria en la tabla relacionada
                                            if (!(item.Columns.Contains(campoObligatorio)))
                                            {
                                                bool tablaEncontrada = false;
                                                foreach (DataRelation data in item.ChildRelations)
                                                {
                                                    // Child tables are matched by table name, so the
                                                    // required name must equal the name of a nested
                                                    // element's table.
                                                    if (data.ChildTable.TableName == campoObligatorio)
                                                    {
                                                        tablaEncontrada = true;
                                                        // Counts the child rows that share the parent's key,
                                                        // using only the first key column of the relation. The
                                                        // child column is read as int and the parent value is
                                                        // parsed from its string.
                                                        int count = data.ChildTable.AsEnumerable().Where(
                                                            tablaObligatoria => tablaObligatoria.Field<int>(data.ChildColumns[0].ColumnName)
                                                                == int.Parse(drow[data.ParentColumns[0].ColumnName].ToString())                                                            
                                                            ).Count();

                                                        // A required nested element needs at least one child
                                                        // row for this parent row.
                                                        if (count == 0)
                                                        {
                                                            throw new Exception(mensajeError + " con al menos 1 elemento en la tabla: " + campoObligatorio + ".");
                                                        }
                                                            
                                                    }
                                                }

                                                // Neither a column nor a child table of that name
                                                // counts as a missing field and gives the same
                                                // message as an empty column.
                                                if (!tablaEncontrada)
                                                {
                                                    throw new Exception(mensajeError + " el campo: " + campoObligatorio + ".");
                                                }
                                            }
                                        }
                                    }

                                    /// se busca todos las condiciones que no se cumplirian con respecto a la condicion encontrada o a las demas condiciones
                                    List<string> listaCondicionales = new List<string>() { "condicional1", "condicional2", "condicional3", "condicional4", "condicional5" };
                                    // The trimmed, lowercased label is removed from the five
                                    // numbered labels. Example: condicional2 leaves condicional1,
                                    // 3, 4 and 5, whose fields must then be empty, while a found
                                    // label of "condicional" removes none, so all five are
                                    // checked. The plain "condicional" label is never checked as a
                                    // contrary one here.
                                    List<string> listaCondicionalesContrarias = listaCondicionales.Where(cond => cond != condicionABuscar.Trim().ToLower()).ToList();

                                    foreach (string condicionContraria in listaCondicionalesContrarias)
                                    {

                                        List<string> camposObligatoriosContrarios =
                                            dsCondicionesXSchemas.Tables["schemasGruposCondCamposObligatorios"]
                                                            .AsEnumerable()
                                                            .Where(cond => cond.Field<string>("Esquema") == nombreSchema
                                                                && cond.Field<string>("GrupoCondicional") == grupoCondicional
                                                                && cond.Field<string>("Condicion") == condicionContraria)
                                                            .Select(cond => cond.Field<string>("CampoObligatorio"))
                                                            .ToList();

                                        foreach (string campoObligatorioContrario in camposObligatoriosContrarios)
                                        {
                                            string mensajeError = "Si completo el campo: " + grupoCondicional + " con el valor: "
                                                + drow[grupoCondicional].ToString() + ", entonces NO debe completar";
                                            // A contrary field counts only as a non-empty column
                                            // in the same table; child tables are not checked
                                            // here.
                                            if ((item.Columns.Contains(campoObligatorioContrario)) && (!string.IsNullOrEmpty(drow[campoObligatorioContrario].ToString())))
                                            {
                                                throw new Exception(mensajeError + " el campo: " + campoObligatorioContrario + ".");
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    /// si no hay condicion encontrada chequea que no este relleno el campo
                                    if(condicionesEncontradas.Count == 0)
                                    {
                                        // A head value with no label, such as False for a boolean
                                        // head, forbids the fields required under the plain label.
                                        string condicionContraria = "condicional";

                                        List<string> camposObligatoriosContrarios =
                                            dsCondicionesXSchemas.Tables["schemasGruposCondCamposObligatorios"]
                                                            .AsEnumerable()
                                                            .Where(cond => cond.Field<string>("Esquema") == nombreSchema
                                                                && cond.Field<string>("GrupoCondicional") == grupoCondicional
                                                                && cond.Field<string>("Condicion") == condicionContraria)
                                                            .Select(cond => cond.Field<string>("CampoObligatorio"))
                                                            .ToList();
                                        foreach (string campoObligatorioContrario in camposObligatoriosContrarios)
                                        {
                                            string mensajeError = "Si completo el campo: " + grupoCondicional + " con el valor: "
                                                + drow[grupoCondicional].ToString() + ", entonces NO debe completar";
                                            // As above, only a non-empty column in the same table
                                            // breaks the rule.
                                            if ((item.Columns.Contains(campoObligatorioContrario)) && (!string.IsNullOrEmpty(drow[campoObligatorioContrario].ToString())))
                                            {
                                                throw new Exception(mensajeError + " el campo: " + campoObligatorioContrario + ".");
                                            }
                                        }
                                    }
                                }
                            }
                        } 
                    }
                }
            }
            catch(Exception ex)
            {
                // Rethrows the caught exception object, so callers receive the message built at
                // the failing check.
                throw ex;
            }
        }
    }
}

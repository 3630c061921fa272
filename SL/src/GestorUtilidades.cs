/*
 * Stateless helpers used across the program: a deep copy made by a binary serialization round
 * trip, stripping of Spanish accents, encoding of text as HTML numeric character references,
 * DataTables built from a list property or from a data reader, and the database engine setting
 * read with a fallback. No method touches a shared field, so each call stands alone and the calls
 * can come in any order. The two table builders differ in who defines the schema:
 * CrearTablaParaParametro takes one column name and a type name from the caller, while CrearTabla
 * copies names and types from the reader.
 */
using System;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace SL
{
    public static class GestorUtilidades
    {
        /// <summary>
        /// Serializes the whole object graph reachable from obj into memory and reads it back as
        /// new objects. References shared inside the graph stay shared in the copy. Every type in
        /// the graph must be marked serializable, or Serialize throws SerializationException.
        /// </summary>
        public static T DeepClone<T>(T obj)
        {
            using (var ms = new MemoryStream())
            {               
                var formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                // The stream must be rewound after writing. Otherwise Deserialize starts reading
                // at the end of the stream and fails.
                ms.Position = 0;
                return (T)formatter.Deserialize(ms);
            }
        }
        /// <summary>
        /// Replaces each character in the first table with the character at the same index in the
        /// second, for example "Ñandú" becomes "Nandu". Characters not listed, such as 'â' or 'õ',
        /// pass through unchanged. A null palabra throws NullReferenceException at the first
        /// Replace.
        /// </summary>
        public static string QuitarAcentos(string palabra)
        {
            string conacentos = "áàäéèëíìïóòöúùüñÁÀÄÉÈËÍÌÏÓÒÖÚÙÜÑçÇ";
            string sinacentos = "aaaeeeiiiooouuunAAAEEEIIIOOOUUUNcC";
            // Both tables hold 34 characters and must stay the same length and aligned by
            // position. Adding a character to one table without the other shifts every later pair.
            for (int i = 0; i < sinacentos.Length; i++)
            {
                string acento = conacentos.Substring(i, 1);
                string noacento = sinacentos.Substring(i, 1);
                // Each pass rescans the whole string. The replacements are plain ASCII letters, so
                // a later pass never matches a character written by an earlier one.
                palabra = palabra.Replace(acento, noacento);
            }
            return palabra;
        }
        /// <summary>
        /// Returns null for null input. ASCII letters and digits are copied as they are, each
        /// listed symbol (space included) becomes "&amp;#N;" with N its decimal code, and anything
        /// else above 159 is encoded the same way. For example "Año 5%" becomes
        /// "A&amp;#241;o&amp;#32;5&amp;#37;".
        /// </summary>
        public static string HtmlEncode(string text)
        {
            if(text == null) return null;
            // Text.Length is only the starting capacity. Each encoded character grows to five to
            // eight characters, so the builder usually expands.
            StringBuilder sb = new StringBuilder(text.Length);
            int length = text.Length;
            for (int i = 0; i < length; i++)
            {
                switch(text[i])
                {
                    // ASCII symbols must be listed one by one because the default branch only
                    // encodes codes above 159. Without a case here, a character such as '<' or '&'
                    // would be copied raw.
                    case ' ':
                        sb.Append("&#32;");
                        break;
                    case '!':
                        sb.Append("&#33;");
                        break;
                    case '\"':
                        sb.Append("&#34;");
                        break;
                    case '#':
                        sb.Append("&#35;");
                        break;
                    case '$':
                        sb.Append("&#36;");
                        break;
                    case '%':
                        sb.Append("&#37;");
                        break;
                    case '&':
                        sb.Append("&#38;");
                        break;
                    case '\'':
                        sb.Append("&#39;");
                        break;
                    case '(':
                        sb.Append("&#40;");
                        break;
                    case ')':
                        sb.Append("&#41;");
                        break;
                    case '*':
                        sb.Append("&#42;");
                        break;
                    case '+':
                        sb.Append("&#43;");
                        break;
                    case ',':
                        sb.Append("&#44;");
                        break;
                    case '-':
                        sb.Append("&#45;");
                        break;
                    case '.':
                        sb.Append("&#46;");
                        break;
                    case '/':
                        sb.Append("&#47;");
                        break;
                    case ':':
                        sb.Append("&#58;");
                        break;
                    case ';':
                        sb.Append("&#59;");
                        break;
                    case '<':
                        sb.Append("&#60;");
                        break;
                    case '=':
                        sb.Append("&#61;");
                        break;
                    case '>':
                        sb.Append("&#62;");
                        break;
                    case '?':
                        sb.Append("&#63;");
                        break;
                    case '@':
                        sb.Append("&#64;");
                        break;
                    case '[':
                        sb.Append("&#91;");
                        break;
                    case '\\':
                        sb.Append("&#92;");
                        break;
                    case ']':
                        sb.Append("&#93;");
                        break;
                    case '^':
                        sb.Append("&#94;");
                        break;
                    case '_':
                        sb.Append("&#95;");
                        break;
                    case '`':
                        sb.Append("&#96;");
                        break;
                    case '{':
                        sb.Append("&#123;");
                        break;
                    case '|':
                        sb.Append("&#124;");
                        break;
                    case '}':
                        sb.Append("&#125;");
                        break;
                    case '~':
                        sb.Append("&#126;");
                        break;
                    // From here on, each case writes the same reference the default branch would.
                    // Every number equals the character's UTF-16 code, for example '€' is U+20AC,
                    // which is 8364, so these cases do not change the output.
                    case '¡':
                        sb.Append("&#161;");
                        break;
                    case '¢':
                        sb.Append("&#162;");
                        break;
                    case '£':
                        sb.Append("&#163;");
                        break;
                    case '¤':
                        sb.Append("&#164;");
                        break;
                    case '¥':
                        sb.Append("&#165;");
                        break;
                    case '¦':
                        sb.Append("&#166;");
                        break;
                    case '§':
                        sb.Append("&#167;");
                        break;
                    case '¨':
                        sb.Append("&#168;");
                        break;
                    case '©':
                        sb.Append("&#169;");
                        break;
                    case 'ª':
                        sb.Append("&#170;");
                        break;
                    case '«':
                        sb.Append("&#171;");
                        break;
                    case '¬':
                        sb.Append("&#172;");
                        break;
                    case '\u00AD':
                        sb.Append("&#173;");
                        break;
                    case '®':
                        sb.Append("&#174;");
                        break;
                    case '¯':
                        sb.Append("&#175;");
                        break;
                    case '°':
                        sb.Append("&#176;");
                        break;
                    case '±':
                        sb.Append("&#177;");
                        break;
                    case '²':
                        sb.Append("&#178;");
                        break;
                    case '³':
                        sb.Append("&#179;");
                        break;
                    case '´':
                        sb.Append("&#180;");
                        break;
                    case 'µ':
                        sb.Append("&#181;");
                        break;
                    case '¶':
                        sb.Append("&#182;");
                        break;
                    case '·':
                        sb.Append("&#183;");
                        break;
                    case '¸':
                        sb.Append("&#184;");
                        break;
                    case '¹':
                        sb.Append("&#185;");
                        break;
                    case 'º':
                        sb.Append("&#186;");
                        break;
                    case '»':
                        sb.Append("&#187;");
                        break;
                    case '¼':
                        sb.Append("&#188;");
                        break;
                    case '½':
                        sb.Append("&#189;");
                        break;
                    case '¾':
                        sb.Append("&#190;");
                        break;
                    case '¿':
                        sb.Append("&#191;");
                        break;
                    case 'À':
                        sb.Append("&#192;");
                        break;
                    case 'Á':
                        sb.Append("&#193;");
                        break;
                    case 'Â':
                        sb.Append("&#194;");
                        break;
                    case 'Ã':
                        sb.Append("&#195;");
                        break;
                    case 'Ä':
                        sb.Append("&#196;");
                        break;
                    case 'Å':
                        sb.Append("&#197;");
                        break;
                    case 'Æ':
                        sb.Append("&#198;");
                        break;
                    case 'Ç':
                        sb.Append("&#199;");
                        break;
                    case 'È':
                        sb.Append("&#200;");
                        break;
                    case 'É':
                        sb.Append("&#201;");
                        break;
                    case 'Ê':
                        sb.Append("&#202;");
                        break;
                    case 'Ë':
                        sb.Append("&#203;");
                        break;
                    case 'Ì':
                        sb.Append("&#204;");
                        break;
                    case 'Í':
                        sb.Append("&#205;");
                        break;
                    case 'Î':
                        sb.Append("&#206;");
                        break;
                    case 'Ï':
                        sb.Append("&#207;");
                        break;
                    case 'Ð':
                        sb.Append("&#208;");
                        break;
                    case 'Ñ':
                        sb.Append("&#209;");
                        break;
                    case 'Ò':
                        sb.Append("&#210;");
                        break;
                    case 'Ó':
                        sb.Append("&#211;");
                        break;
                    case 'Ô':
                        sb.Append("&#212;");
                        break;
                    case 'Õ':
                        sb.Append("&#213;");
                        break;
                    case 'Ö':
                        sb.Append("&#214;");
                        break;
                    case '×':
                        sb.Append("&#215;");
                        break;
                    case 'Ø':
                        sb.Append("&#216;");
                        break;
                    case 'Ù':
                        sb.Append("&#217;");
                        break;
                    case 'Ú':
                        sb.Append("&#218;");
                        break;
                    case 'Û':
                        sb.Append("&#219;");
                        break;
                    case 'Ü':
                        sb.Append("&#220;");
                        break;
                    case 'Ý':
                        sb.Append("&#221;");
                        break;
                    case 'Þ':
                        sb.Append("&#222;");
                        break;
                    case 'ß':
                        sb.Append("&#223;");
                        break;
                    case 'à':
                        sb.Append("&#224;");
                        break;
                    case 'á':
                        sb.Append("&#225;");
                        break;
                    case 'â':
                        sb.Append("&#226;");
                        break;
                    case 'ã':
                        sb.Append("&#227;");
                        break;
                    case 'ä':
                        sb.Append("&#228;");
                        break;
                    case 'å':
                        sb.Append("&#229;");
                        break;
                    case 'æ':
                        sb.Append("&#230;");
                        break;
                    case 'ç':
                        sb.Append("&#231;");
                        break;
                    case 'è':
                        sb.Append("&#232;");
                        break;
                    case 'é':
                        sb.Append("&#233;");
                        break;
                    case 'ê':
                        sb.Append("&#234;");
                        break;
                    case 'ë':
                        sb.Append("&#235;");
                        break;
                    case 'ì':
                        sb.Append("&#236;");
                        break;
                    case 'í':
                        sb.Append("&#237;");
                        break;
                    case 'î':
                        sb.Append("&#238;");
                        break;
                    case 'ï':
                        sb.Append("&#239;");
                        break;
                    case 'ð':
                        sb.Append("&#240;");
                        break;
                    case 'ñ':
                        sb.Append("&#241;");
                        break;
                    case 'ò':
                        sb.Append("&#242;");
                        break;
                    case 'ó':
                        sb.Append("&#243;");
                        break;
                    case 'ô':
                        sb.Append("&#244;");
                        break;
                    case 'õ':
                        sb.Append("&#245;");
                        break;
                    case 'ö':
                        sb.Append("&#246;");
                        break;
                    case '÷':
                        sb.Append("&#247;");
                        break;
                    case 'ø':
                        sb.Append("&#248;");
                        break;
                    case 'ù':
                        sb.Append("&#249;");
                        break;
                    case 'ú':
                        sb.Append("&#250;");
                        break;
                    case 'û':
                        sb.Append("&#251;");
                        break;
                    case 'ü':
                        sb.Append("&#252;");
                        break;
                    case 'ý':
                        sb.Append("&#253;");
                        break;
                    case 'þ':
                        sb.Append("&#254;");
                        break;
                    case 'ÿ':
                        sb.Append("&#255;");
                        break;
                    case 'Œ':
                        sb.Append("&#338;");
                        break;
                    case 'œ':
                        sb.Append("&#339;");
                        break;
                    case 'Š':
                        sb.Append("&#352;");
                        break;
                    case 'š':
                        sb.Append("&#353;");
                        break;
                    case 'Ÿ':
                        sb.Append("&#376;");
                        break;
                    case 'ƒ':
                        sb.Append("&#402;");
                        break;
                    case '–':
                        sb.Append("&#8211;");
                        break;
                    case '—':
                        sb.Append("&#8212;");
                        break;
                    case '‘':
                        sb.Append("&#8216;");
                        break;
                    case '’':
                        sb.Append("&#8217;");
                        break;
                    case '‚':
                        sb.Append("&#8218;");
                        break;
                    case '“':
                        sb.Append("&#8220;");
                        break;
                    case '”':
                        sb.Append("&#8221;");
                        break;
                    case '„':
                        sb.Append("&#8222;");
                        break;
                    case '†':
                        sb.Append("&#8224;");
                        break;
                    case '‡':
                        sb.Append("&#8225;");
                        break;
                    case '•':
                        sb.Append("&#8226;");
                        break;
                    case '…':
                        sb.Append("&#8230;");
                        break;
                    case '‰':
                        sb.Append("&#8240;");
                        break;
                    case '€':
                        sb.Append("&#8364;");
                        break;
                    case '™':
                        sb.Append("&#8482;");
                        break;
                    default:
                        // Codes 0 to 159 that no case lists are appended unchanged. This covers
                        // letters, digits, tab, CR, LF, DEL and the codes 128 to 159.
                        if(text[i] > 159)
                        {
                            sb.Append("&#");
                            // The invariant culture keeps the number in plain ASCII digits
                            // whatever the thread culture is. A surrogate pair is written as the
                            // one character it stands for.
                            int codigo = char.IsSurrogatePair(text, i) ? char.ConvertToUtf32(text, i++) : text[i];
                            sb.Append(codigo.ToString(CultureInfo.InvariantCulture));
                            sb.Append(";");
                        }
                        else
                            sb.Append(text[i]);
                        break;
                }               
            }
            // CR and LF are copied literally above, so each CR+LF pair is still adjacent and gets
            // removed here, and "a\r\nb" becomes "ab". A lone "\n" or "\r" stays in the result.
            return sb.ToString().Replace("\r\n", "");
        }
        /// <summary>
        /// Builds an empty table named "dt" with a single column. columnaTipo is resolved with
        /// Type.GetType, so it must be a full type name such as "System.Int32" or "System.String".
        /// A C# alias such as "int" does not resolve.
        /// </summary>
        private static System.Data.DataTable preparedatatable(string columnaNombre, string columnaTipo)
        {
            DataTable dt = new DataTable("dt");

            DataColumn[] dataColumns = {new DataColumn(columnaNombre, System.Type.GetType(columnaTipo))};
            
            dt.Columns.AddRange(dataColumns);

            return dt;
        }
        /// <summary>
        /// Produces one row per list item. Each row holds the value of the property whose name
        /// equals columnaNombre exactly, case included, and all other properties are ignored. If no
        /// property matches, the cell stays DBNull. For example, a List&lt;Nodo&gt; with ("Id",
        /// "System.Int32") gives a single Id column with one row per node. An empty list yields the
        /// column with no rows, and a null list throws in the foreach.
        /// </summary>
        public static DataTable CrearTablaParaParametro<T>(System.Collections.Generic.List<T> lista, string columnaNombre, string columnaTipo)
        {
            DataTable dt = preparedatatable(columnaNombre, columnaTipo);

            foreach (T item in lista)
            {
                DataRow dr = dt.NewRow();
                    // All properties of T are scanned again for every item, even though the same
                    // property matches each time.
                    foreach (var pro in typeof(T).GetProperties())
                    {
                        if (pro.Name == columnaNombre)
                        {
                            dr[columnaNombre] = pro.GetValue(item, null);
                        }
                    }
                dt.Rows.Add(dr);
            }

            return dt;
        }
        /// <summary>
        /// Copies every remaining row of the reader's current result set, using the reader's column
        /// names and field types. The reader is neither closed nor disposed here, so the caller
        /// keeps ownership of it. With zero fields, an empty table comes back and the reader is
        /// never advanced.
        /// </summary>
        public static DataTable CrearTabla(IDataReader dr)
        {
            DataTable dt = new DataTable();
            if (dr.FieldCount > 0)
            {
                for (int i = 0; i < dr.FieldCount; i++)
                {
                    DataColumn dtc = new DataColumn(dr.GetName(i), dr.GetFieldType(i));
                    dt.Columns.Add(dtc);
                }

                // A single buffer is reused for all rows. LoadDataRow copies the values into the
                // new row, so overwriting the buffer on the next pass leaves earlier rows intact.
                object[] items = new object[dr.FieldCount];
                while (dr.Read())
                {
                    dr.GetValues(items);
                    // The table has no primary key, so each call adds a new row instead of
                    // updating one. Passing true accepts the changes, which leaves every row in
                    // the Unchanged state.
                    dt.LoadDataRow(items, true);
                }
            }

            return dt;
        }
        /// <summary>
        /// The setting is read on every call. A missing key makes the indexer return null,
        /// .ToString() then throws, and the catch returns the fixed default. An empty value is
        /// returned as it is. Any other error while reading the configuration also ends in the
        /// default.
        /// </summary>
        public static string ObtenerMotorBaseDatosMatriz()
        {
            try
            {
                return ConfigurationManager.AppSettings["MotorBaseDatosMatriz"].ToString();
            }
            catch 
            {
                return "POSTGRESQL";
            }            
        }
    }
}

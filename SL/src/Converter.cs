/*
 * Turns a list of objects into a DataTable. The table gets one column per public instance property
 * of T, typed as that property, and one row per item, filled through reflection.
 */
using System.Data;
using System.Collections.Generic;

namespace SL
{
    /// <summary>
    /// Works for any class T, not only SL.Nodo. Nullable value-type properties make setting
    /// DataType throw NotSupportedException.
    /// </summary>
    public static class Converter<T>
    {
        public static System.Data.DataTable Convert(List<T> items)
        {

            DataTable dt = new DataTable();
            System.Type ourType = typeof(T);

            foreach (var item in ourType.GetProperties())
            {
                var prop = new DataColumn(item.Name);
                prop.DataType = item.PropertyType;
                dt.Columns.Add(prop);
            }

            foreach (T node in items)
            {
                int i = 0;
                object[] arr = new object[dt.Columns.Count];

                // arr[i] only lines up with column i because this second GetProperties call
                // returns the same order as the first.
                foreach (var item in ourType.GetProperties())
                {
                    arr[i] = item.GetValue(node, null);
                    i++;
                }
                dt.Rows.Add(arr);
            }

            return dt;
        }
    }
}

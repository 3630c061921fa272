using Newtonsoft.Json;
using SL.Exceptions;

namespace SL {
    /// <summary>
    /// Single shared instance created eagerly; the private constructor leaves GetInstance as the
    /// only way to reach it.
    /// </summary>
    public class GestorJSON
    {

        /// <summary>
        /// Método privado constructor de la clase.
        /// </summary>
        private GestorJSON() { }

        /// <summary>
        /// Campo estático privado de la clase, se crea siempre 
        /// una nueva instancia de la clase GestorJSON.
        /// </summary>
        private static readonly GestorJSON _instance = new GestorJSON();

        /// <summary>
        /// Propiedad GetInstance de la clase GestorJSON, 
        /// se encarga de retornar el valor del campo estático _instance.
        /// </summary>        
        public static GestorJSON GetInstance
        {

            get { return _instance; }
        }

        /// <summary>
        /// Serializa un objeto en Json
        /// </summary>        
        public string SerializeObject(object obj)
        {

            // Uses Json.NET default settings, with no custom converters or formatting options.
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// Deserializa una cadena Json a un objeto tipado
        /// </summary>        
        public T DeserializeObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}

/*
 * Holds the data of one row of an operations list: a number, type text and numeric type id, file
 * name and path, a status, a send flag, an error text, an operation text, a control number and a
 * flag. Each public property only reads or writes its own private field, with no checks and no
 * link between fields. A new instance therefore starts with strings null, numbers 0, flags false
 * and the status at state.OK. Callers fill it and read it back through the properties.
 */
namespace SRODesktop.Helper
{
    public class GridOperItem {

        int m_nro;
        string m_tipoOperacion;
        string m_archivo;
        /// <summary>
        /// Defaults to state.OK because OK is the enum member with value 0.
        /// </summary>
        GridOperItem.state m_estado;
        bool m_enviar;
        string m_error;
        string m_operacion;
        int m_idTipoOperacion;
        string m_path;
        string m_nrocontrol;
        bool m_isRos;

        /// <summary>
        /// Sets nothing, so every field keeps its type's default value until the matching property
        /// is set.
        /// </summary>
        public GridOperItem() { 
                
        }

        public int nro {
            get {
                return m_nro;
            }
            set {
                m_nro = value;
            }
        }

        public string tipoOperacion {
            get {
                return m_tipoOperacion;
            }
            set {
                m_tipoOperacion = value;
            }
        }

        public string archivo {
            get {
                return m_archivo;
            }
            set {
                m_archivo = value;
            }
        }

		public GridOperItem.state estado {
			get {  return m_estado; }
			set {  m_estado = value; }
		}
        

        public bool enviar {
            get {
                return m_enviar;
            }
            set {
                m_enviar = value;
            }
        }

        public string error {
            get {
                return m_error;
            }
            set {
                m_error = value;
            }
        }

        public string operacion {
            get {
                return m_operacion;
            }
            set {
                m_operacion = value;
            }
        }

        public int idTipoOperacion {
            get {
                return m_idTipoOperacion;
            }
            set {
                m_idTipoOperacion = value;
            }
        }

        public string path {
            get {
                return m_path;
            }
            set {
                m_path = value;
            }
        }

        public string nroControl {
            get {
                return m_nrocontrol;
            }
            set {
                m_nrocontrol = value;
            }
        }

        public bool isRos {
            get {
                return m_isRos;
            }
            set {
                m_isRos = value;
            }
        }

		/// <summary>
		/// The values are fixed explicitly at 0, 1 and 2, so stored or cast int values keep their
		/// meaning even if members are reordered.
		/// </summary>
		public enum state: int
		{
			OK = 0,
			Error = 1,
			Envio_OK = 2
		}
    }
}

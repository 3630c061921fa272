
/*
 * Holds a display string and an integer value, both set once in the constructor and exposed only
 * through read-only properties.
 */
namespace SRODesktop.Helper
{
    internal class ComboItem
    {
        private string m_Display;
        private int m_Value;

        public ComboItem(string Display, int Value)
        {
            m_Display = Display;
            m_Value = Value;
        }

        public string Display
        {
            get { return m_Display; }
        }
        public int Value
        {
            get { return m_Value; }
        }
    }
}

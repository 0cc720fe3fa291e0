// Stand-in for Chilkat's StringBuilder (the Chilkat library is not served): only the members the project calls,
// plus the appending the other stand-in classes do when they fill one.
namespace Chilkat
{
    public class StringBuilder
    {
        private readonly System.Text.StringBuilder m_text = new System.Text.StringBuilder();

        public string GetAsString()
        {
            return m_text.ToString();
        }

        public override string ToString()
        {
            return m_text.ToString();
        }

        public void Clear()
        {
            m_text.Clear();
        }

        internal void Append(string strText)
        {
            m_text.Append(strText);
        }
    }
}

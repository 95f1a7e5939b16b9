/*
 * Writes debug text through System.Diagnostics.Debug, using the tag given at construction as the
 * category of every line.
 */
namespace BRARIBEX.Debug.Log
{
    public class BRARIBEXLog
    {
        private string m_strTag;

        public BRARIBEXLog(string strTag) {
            m_strTag = strTag;
        }

        public void Reg(string strText) {
            System.Diagnostics.Debug.WriteLine(strText, m_strTag);
        }
    }
}

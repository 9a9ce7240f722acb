/*
 * A JSON string node: Value returns the stored text as given, and serialising passes it to
 * WriteString.
 */
using System.Text;

namespace CrossPromoSimpleJSON
{
    public class JSONString : JSONNode
    {
        private string m_data;

        public JSONString(string aData)
        {
            m_data = aData;
        }

        public override JSONNodeType Tag { get { return JSONNodeType.String; } }
        public override string Value { get { return m_data; } }

        internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
        {
            // Indent, indent step and text mode are not used for a string.
            WriteString(aSB, m_data);
        }
    }
}

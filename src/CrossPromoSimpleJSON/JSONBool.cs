/*
 * A boolean node of the JSON tree that keeps one bool and both reads and writes it as true or
 * false, which AsBool then parses back.
 */
using System.Text;

namespace CrossPromoSimpleJSON
{
    public class JSONBool : JSONNode
    {
        private bool m_data;

        public JSONBool(bool aData)
        {
            m_data = aData;
        }

        public override JSONNodeType Tag { get { return JSONNodeType.Boolean; } }
        public override string Value { get { return m_data ? "true" : "false"; } }

        internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
        {
            aSB.Append(Value);
        }
    }
}

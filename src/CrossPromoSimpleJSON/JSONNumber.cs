/*
 * A JSON number node that keeps a double and writes it as unquoted text.
 */
using System.Globalization;
using System.Text;

namespace CrossPromoSimpleJSON
{
    public class JSONNumber : JSONNode
    {
        private double m_data;

        public JSONNumber(double aData)
        {
            m_data = aData;
        }

        public override JSONNodeType Tag { get { return JSONNodeType.Number; } }
        public override double AsDouble { get { return m_data; } }

        public override string Value
        {
            // The "R" round-trip format with the invariant culture gives text that parses back to
            // the same double and always uses a dot, e.g. 0.1 becomes "0.1" in any locale.
            get { return m_data.ToString("R", CultureInfo.InvariantCulture); }
        }

        internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
        {
            // Indent, indent step and text mode play no part for a number.
            aSB.Append(Value);
        }
    }
}

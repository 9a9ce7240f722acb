using System.Collections.Generic;
using System.Text;

namespace CrossPromoSimpleJSON
{
    // The JSON object node: keys keep the order they were first set in.
    public class JSONClass : JSONNode
    {
        private readonly OrderedDictionary<string, JSONNode> m_dict = new OrderedDictionary<string, JSONNode>();

        public override JSONNodeType Tag { get { return JSONNodeType.Object; } }
        public override int Count { get { return m_dict.Count; } }

        // A missing key reads as a missing node; setting it adds the key.
        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode node;
                return m_dict.TryGetValue(aKey, out node) ? node : base[aKey];
            }
            set { m_dict[aKey] = value ?? new JSONNull(); }
        }

        internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
        {
            aSB.Append('{');
            bool first = true;
            foreach (KeyValuePair<string, JSONNode> pair in m_dict)
            {
                if (!first)
                    aSB.Append(',');
                first = false;
                WriteString(aSB, pair.Key);
                aSB.Append(':');
                pair.Value.WriteToStringBuilder(aSB, aIndent + aIndentInc, aIndentInc, aMode);
            }
            aSB.Append('}');
        }
    }
}

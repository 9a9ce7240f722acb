using System.Collections.Generic;
using System.Text;

namespace CrossPromoSimpleJSON
{
    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> m_list = new List<JSONNode>();

        public override JSONNodeType Tag { get { return JSONNodeType.Array; } }
        public override int Count { get { return m_list.Count; } }

        // An index out of range reads as a missing node.
        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < m_list.Count ? m_list[aIndex] : base[aIndex]; }
        }

        public override void Add(JSONNode aItem)
        {
            // A C# null is stored as a JSON null node, so writing never meets a null entry.
            m_list.Add(aItem ?? new JSONNull());
        }

        public IEnumerator<JSONNode> GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
        {
            // No spaces are written, e.g. two JSONBool items give [true,false].
            aSB.Append('[');
            for (int i = 0; i < m_list.Count; i++)
            {
                if (i > 0)
                    aSB.Append(',');
                m_list[i].WriteToStringBuilder(aSB, aIndent + aIndentInc, aIndentInc, aMode);
            }
            aSB.Append(']');
        }
    }
}

using System.Text;

namespace CrossPromoSimpleJSON
{
    // Stands for a key (or array index) that is missing in its parent: it equals null and reads
    // as "", and setting a key on it (or reading it AsArray) first creates it in the parent (a
    // JSONClass, or a JSONArray), recursively up a chain of missing nodes.
    internal class JSONLazyCreator : JSONNode
    {
        private readonly JSONNode m_node;
        private readonly string m_key;
        private JSONNode m_created;

        public JSONLazyCreator(JSONNode aNode, string aKey = null)
        {
            m_node = aNode;
            m_key = aKey;
        }

        public override JSONNodeType Tag { get { return JSONNodeType.None; } }
        public override bool IsNull { get { return true; } }

        private JSONNode Create(JSONNode aNew)
        {
            if (m_created is null)
            {
                m_created = aNew;
                if (m_key == null)
                    m_node.Add(aNew);
                else
                    m_node[m_key] = aNew;
            }
            return m_created;
        }

        public override JSONNode this[int aIndex]
        {
            get { return m_created is null ? base[aIndex] : m_created[aIndex]; }
        }

        public override JSONNode this[string aKey]
        {
            get { return m_created is null ? base[aKey] : m_created[aKey]; }
            set { Create(new JSONClass())[aKey] = value; }
        }

        public override JSONArray AsArray { get { return Create(new JSONArray()) as JSONArray; } }

        internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
        {
            aSB.Append("null");
        }
    }
}

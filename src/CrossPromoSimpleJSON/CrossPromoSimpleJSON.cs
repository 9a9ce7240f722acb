/*
 * Supplies the JSON null node and a static Parse entry point that forwards to JSONNode.Parse,
 * which the managers use to read the cached game list. A null node reports the NullValue tag,
 * reads as the text "null" and as false, ignores writes, and serializes to a single tag byte.
 */
using System.Text;
using System.Linq;
using System.IO;

namespace CrossPromoSimpleJSON
{
    #region JSONNull
    public class JSONNull : JSONNode
    {
        public JSONNull()
        {
        }

        public override JSONNodeType Tag { get { return JSONNodeType.NullValue; } }
        public override bool IsNull { get { return true; } }

        public override string Value { get { return "null"; } set { } }
        public override bool AsBool { get { return false; } set { } }

        /// <summary>
        /// Any two JSONNull instances compare equal, so the constant hash of 0 keeps Equals and
        /// GetHashCode consistent.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
                return true;
            return (obj is JSONNull);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public override void Serialize(System.IO.BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONNodeType.NullValue);
        }

        internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
        {
            aSB.Append("null");
        }
    }
    #endregion
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return CrossPromoSimpleJSON.JSONNode.Parse(aJSON);
        }
    }
}

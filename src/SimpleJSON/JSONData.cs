/*
 * A value node of the JSON tree. Strings, numbers, booleans and null are all kept as their text;
 * the As* readers of JSONNode convert that text when asked.
 */
using System.IO;

namespace SimpleJSON
{
    public class JSONData : JSONNode
    {
        private string m_Data;

        public JSONData(string aData)
        {
            this.m_Data = aData;
        }

        public JSONData(int aData)
        {
            this.m_Data = aData.ToString();
        }

        public override string Value
        {
            get { return this.m_Data; }
            set { this.m_Data = value; }
        }

        public override string ToString()
        {
            return "\"" + Escape(this.m_Data) + "\"";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)3);
            aWriter.Write(this.m_Data);
        }
    }
}

/*
 * Implements the array node of the JSON tree: an ordered list of child nodes that can be indexed,
 * enumerated, printed as JSON text and written in binary form. It also provides a JSON.Parse entry
 * point that forwards to JSONNode.Parse. Indexer writes, Add and Remove all change one shared
 * list, and ToString and Serialize emit the children in that list's order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace SimpleJSON
{
    public class JSONArray : JSONNode, IEnumerable
    {
        private List<JSONNode> m_List = new List<JSONNode>();

        public JSONArray()
        {
        }

        public override JSONNode this[int aIndex]
        {
            get
            {
                // Out-of-range reads, including negative ones, do not throw; they return a new
                // JSONLazyCreator tied to this array.
                if (aIndex < 0 || aIndex >= this.m_List.Count)
                {
                    return new JSONLazyCreator(this);
                }

                return this.m_List[aIndex];
            }
            set
            {
                // Any out-of-range index appends instead of failing: on a two-element array,
                // writing at 5 or at -1 both add a third element at position 2.
                if (aIndex < 0 || aIndex >= this.m_List.Count)
                {
                    this.m_List.Add(value);
                }
                else
                {
                    this.m_List[aIndex] = value;
                }
            }
        }

        /// <summary>
        /// Arrays have no keys, so a string-key read behaves like an out-of-range read, and a
        /// string-key write ignores the key and appends.
        /// </summary>
        public override JSONNode this[string aKey]
        {
            get
            {
                return new JSONLazyCreator(this);
            }
            set
            {
                this.m_List.Add(value);
            }
        }

        public override int Count
        {
            get { return this.m_List.Count; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            this.m_List.Add(aItem);
        }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= this.m_List.Count)
            {
                return null;
            }

            JSONNode tmp = this.m_List[aIndex];
            this.m_List.RemoveAt(aIndex);
            return tmp;
        }

        /// <summary>
        /// Returns the given node whether or not it was in the list; only its first occurrence is
        /// removed.
        /// </summary>
        public override JSONNode Remove(JSONNode aNode)
        {
            this.m_List.Remove(aNode);
            return aNode;
        }

        public override IEnumerable<JSONNode> Childs
        {
            get
            {
                foreach (JSONNode activeChild in this.m_List)
                {
                    yield return activeChild;
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            foreach (JSONNode activeChild in this.m_List)
            {
                yield return activeChild;
            }
        }

        public override string ToString()
        {
            string text = "[ ";

            foreach (JSONNode activeChild in this.m_List)
            {
                // The opening "[ " is two characters long, so a separator is added only after the
                // first child has been written.
                if (text.Length > 2)
                {
                    text += ", ";
                }

                text += activeChild.ToString();
            }

            return text + " ]";
        }

        public override string ToString(string aPrefix)
        {
            string text = "[ ";

            foreach (JSONNode activeChild in this.m_List)
            {
                if (text.Length > 3)
                {
                    text += ", ";
                }

                text = text + "\n" + aPrefix + "   ";
                text += activeChild.ToString(aPrefix + "   ");
            }

            return text + "\n" + aPrefix + "]";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            // Writes a tag byte of 1, then the element count as an int, then each child in list
            // order, so a reader knows how many child records follow.
            aWriter.Write((byte)1);
            aWriter.Write(this.m_List.Count);

            for (int i = 0; i < this.m_List.Count; i++)
            {
                this.m_List[i].Serialize(aWriter);
            }
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}

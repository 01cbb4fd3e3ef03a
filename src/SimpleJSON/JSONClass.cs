/*
 * The object node of the JSON tree: named children in insertion order. Reading a missing key gives
 * a JSONLazyCreator bound to this object and that key, so a later write through it adds the key.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SimpleJSON
{
    public class JSONClass : JSONNode
    {
        /// <summary>
        /// Entries are kept as an ordered list rather than a dictionary, so output follows
        /// insertion order and each key lookup is a linear scan; a non-empty key appears at most
        /// once, while entries added with an empty key pile up.
        /// </summary>
        private List<KeyValuePair<string, JSONNode>> m_Dict = new List<KeyValuePair<string, JSONNode>>();

        private int IndexOf(string aKey)
        {
            return this.m_Dict.FindIndex(kv => kv.Key == aKey);
        }

        public override JSONNode this[string aKey]
        {
            get
            {
                int i = IndexOf(aKey);
                // A missing key yields a fresh placeholder holding this object and the key;
                // nothing is added until something is written through that placeholder, which then
                // calls Add on this object.
                return i < 0 ? new JSONLazyCreator(this, aKey) : this.m_Dict[i].Value;
            }
            set
            {
                Add(aKey, value);
            }
        }

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= this.m_Dict.Count)
                {
                    // The placeholder has no key, so a later write through it comes back as
                    // Add(node), which appends under the empty key.
                    return new JSONLazyCreator(this);
                }
                return this.m_Dict[aIndex].Value;
            }
            set
            {
                if (aIndex < 0 || aIndex >= this.m_Dict.Count)
                {
                    // Writing past the end appends rather than throwing: setting index 5 on a
                    // two-entry object adds a third entry with an empty key.
                    Add("", value);
                    return;
                }
                // An in-range write keeps the entry's key and position and swaps only the value.
                this.m_Dict[aIndex] = new KeyValuePair<string, JSONNode>(this.m_Dict[aIndex].Key, value);
            }
        }

        public override int Count
        {
            get { return this.m_Dict.Count; }
        }

        public override IEnumerable<string> Keys
        {
            // The keys are copied into a new list, so a caller can remove entries while iterating
            // over them.
            get { return this.m_Dict.Select(kv => kv.Key).ToList(); }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            // A null or empty key skips the lookup and always appends, stored as ""; any other key
            // that already exists is overwritten in place, keeping its original position.
            int i = string.IsNullOrEmpty(aKey) ? -1 : IndexOf(aKey);
            if (i >= 0)
            {
                this.m_Dict[i] = new KeyValuePair<string, JSONNode>(aKey, aItem);
            }
            else
            {
                this.m_Dict.Add(new KeyValuePair<string, JSONNode>(aKey ?? "", aItem));
            }
        }

        public override JSONNode Remove(string aKey)
        {
            int i = IndexOf(aKey);
            if (i < 0)
            {
                // Unlike the indexer, a missing key gives a real null here, not a placeholder.
                return null;
            }
            JSONNode tmp = this.m_Dict[i].Value;
            this.m_Dict.RemoveAt(i);
            return tmp;
        }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= this.m_Dict.Count)
            {
                return null;
            }
            JSONNode tmp = this.m_Dict[aIndex].Value;
            this.m_Dict.RemoveAt(aIndex);
            return tmp;
        }

        public override JSONNode Remove(JSONNode aNode)
        {
            // Matches by reference, not by value, and removes only the first such entry; the
            // argument is returned whether or not it was found.
            int i = this.m_Dict.FindIndex(kv => ReferenceEquals(kv.Value, aNode));
            if (i >= 0)
            {
                this.m_Dict.RemoveAt(i);
            }
            return aNode;
        }

        public override IEnumerable<JSONNode> Childs
        {
            get
            {
                // Iterates over a snapshot, so the object can be changed while the enumeration is
                // running.
                foreach (KeyValuePair<string, JSONNode> kv in this.m_Dict.ToList())
                {
                    yield return kv.Value;
                }
            }
        }

        public override string ToString()
        {
            // Each value prints through its own ToString; JSONData quotes every value, so a parsed
            // {"a":1} prints back as {"a":"1"}.
            return "{" + string.Join(", ", this.m_Dict.Select(kv => "\"" + Escape(kv.Key) + "\":" + kv.Value.ToString())) + "}";
        }

        public override string ToString(string aPrefix)
        {
            // Every entry starts on a new line indented by the prefix plus three spaces, and
            // nested values receive that longer prefix.
            return "{" + string.Join(", ", this.m_Dict.Select(kv => "\n" + aPrefix + "   \"" + Escape(kv.Key) + "\" : " + kv.Value.ToString(aPrefix + "   "))) + "\n" + aPrefix + "}";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            // Binary form: tag 2, the entry count, then for each entry its key (length-prefixed by
            // BinaryWriter) followed by the value's own serialized form; JSONData uses tag 3.
            aWriter.Write((byte)2);
            aWriter.Write(this.m_Dict.Count);
            foreach (KeyValuePair<string, JSONNode> kv in this.m_Dict)
            {
                aWriter.Write(kv.Key);
                kv.Value.Serialize(aWriter);
            }
        }
    }
}

  /*
   * Models a JSON object as a string-keyed dictionary of JSONNode values, with access by key or
   * position, add, remove, text output and binary output. Reading an absent key returns a
   * JSONLazyCreator instead of null, and members that take a position walk the dictionary in its
   * enumeration order. The static JSON class passes parsing on to JSONNode.Parse.
   */
  using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
namespace SimpleJSON
{
    public class JSONClass : JSONNode, IEnumerable
    {
        private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                // A missing key never yields null here: the caller gets a new JSONLazyCreator tied
                // to this object and that key.
                if (m_Dict.ContainsKey(aKey))
                    return m_Dict[aKey];
                else
                    return new JSONLazyCreator(this, aKey);
            }
            set
            {
                // Writing through the indexer adds a new key or replaces the old value, so
                // duplicates never throw.
                if (m_Dict.ContainsKey(aKey))
                    m_Dict[aKey] = value;
                else
                    m_Dict.Add(aKey, value);
            }
        }

        public override JSONNode this[int aIndex]
        {
            get
            {
                // Out-of-range positions return null instead of throwing; positions follow the
                // dictionary's enumeration order, which is not guaranteed to match insertion
                // order.
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                    return null;
                return m_Dict.ElementAt(aIndex).Value;
            }
            set
            {
                // An index can only replace an existing entry, never add one; bad indexes are
                // ignored.
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                    return;
                string key = m_Dict.ElementAt(aIndex).Key;
                m_Dict[key] = value;
            }
        }

        public override int Count
        {
            get { return m_Dict.Count; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            // A null or empty key is swapped for a fresh GUID string, so the item is still stored;
            // a repeated key overwrites.
            if (!string.IsNullOrEmpty(aKey))
            { 
                if (m_Dict.ContainsKey(aKey))
                    m_Dict[aKey] = aItem;
                else
                    m_Dict.Add(aKey, aItem);
            }
            else
                m_Dict.Add(Guid.NewGuid().ToString(), aItem);
        }

        public override JSONNode Remove(string aKey)
        {
            if (!m_Dict.ContainsKey(aKey))
                return null;
            JSONNode tmp = m_Dict[aKey];
            m_Dict.Remove(aKey);
            return tmp;
        }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_Dict.Count)
                return null;
            var item = m_Dict.ElementAt(aIndex);
            m_Dict.Remove(item.Key);
            return item.Value;
        }
        public override JSONNode Remove(JSONNode aNode)
        {
            try
            {
                // First throws when no entry holds aNode; the catch turns that into null, and only
                // the first match is removed.
                var item = m_Dict.Where(k => k.Value == aNode).First();
                m_Dict.Remove(item.Key);
                return aNode;
            }
            catch
            {
                return null;
            }
        }

        public override IEnumerable<JSONNode> Childs
        {
            get
            {
                foreach (KeyValuePair<string, JSONNode> N in m_Dict)
                    yield return N.Value;
            }
        }

        public IEnumerator GetEnumerator()
        {
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
                yield return N;
        }
        public override string ToString()
        {
            string tmp = "{";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                // The text is just "{" before the first entry, so a comma precedes every entry but
                // the first.
                if (tmp.Length > 2)
                    tmp += ", ";
                tmp += "\"" + JSONNode.Escape(N.Key) + "\":" + N.Value.ToString();
            }
            tmp += "}";
            return tmp;
        }
        public override string ToString(string aPrefix)
        {
            string tmp = "{ ";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                // The start here is "{ " (two characters), hence the threshold of 3; each entry
                // gets its own line, indented three spaces past aPrefix.
                if (tmp.Length > 3)
                    tmp += ", ";
                tmp += "\n" + aPrefix + "   ";
                tmp += "\"" + JSONNode.Escape(N.Key) + "\" : " + N.Value.ToString(aPrefix + "   ");
            }
            tmp += "\n" + aPrefix + "}";
            return tmp;
        }

        public override void Serialize(System.IO.BinaryWriter aWriter)
        {
            // Layout: a tag byte, the entry count as a 32-bit int, then each key as a
            // length-prefixed string followed by its value's serialized form.
            aWriter.Write((byte)JSONBinaryTag.Class);
            aWriter.Write(m_Dict.Count);
            foreach (string K in m_Dict.Keys)
            {
                aWriter.Write(K);
                m_Dict[K].Serialize(aWriter);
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

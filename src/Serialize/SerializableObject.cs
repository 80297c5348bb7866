/*
 * Keeps key-value pairs in a list that Unity can serialize and serves lookups from a dictionary
 * built from that list on first use. Reads and writes go through the dictionary only, so changes
 * reach the list only when Apply copies the dictionary back. The new() constraint on TPair lets
 * Apply create fresh pair objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Serialize
{
    [System.Serializable]
    public class TableBase<TKey, TValue, TPair> where TPair : KeyAndValue<TKey, TValue>, new()
    {

        // Serialize Field
        [SerializeField]
        protected List<TPair> list;

        // Not Serialize
        protected Dictionary<TKey, TValue> table;

        //　コンストラクター
        public TableBase()
        {
            list = new List<TPair>();
        }

        public Dictionary<TKey, TValue> GetTable()
        {
            // Built once. While table exists, later edits to list are not seen, and duplicate keys
            // in list make Dictionary.Add throw ArgumentException.
            if (table == null)
            {
                table = ConvertListToDictionary(this.list);
            }

            return table;
        }

        // Get
        public TValue GetValue(TKey key)
        {
            if (GetTable().ContainsKey(key))
            {
                return GetTable()[key];
            }
            // A missing key gives default(TValue), such as null for reference types and 0 for int.
            return default(TValue);
        }

        // Set
        public void SetValue(TKey key, TValue value)
        {
            if (GetTable().ContainsKey(key))
            {
                table[key] = value;
            }
            else
            {
                // table is never null here, because GetTable in the condition has already built
                // it.
                table.Add(key, value);
            }
        }

        // List、Dictionary共にクリア
        public void Clear()
        {
            // table stays non-null after Clear, so a later Apply writes back an empty list.
            if (table != null)
            {
                table.Clear();
            }
            if (list != null)
            {
                list.Clear();
            }
        }

        // List、Dictionary共にリセット
        public void Reset()
        {
            this.Clear();
            // Leaves an empty, already-built table, so GetTable no longer rebuilds it from list.
            table = new Dictionary<TKey, TValue>();
            list = new List<TPair>();
        }

        public void Apply()
        {
            // If table was never built, list already holds every pair and is left as it is.
            if (this.table == null)
            {
                return;
            }
            this.list = ConvertDictionaryToList(this.table);
        }

        // List<>の内容をDictionaryへ変換
        private static Dictionary<TKey, TValue> ConvertListToDictionary(List<TPair> list)
        {
            Dictionary<TKey, TValue> table = new Dictionary<TKey, TValue>();

            foreach (TPair pair in list)
            {
                table.Add(pair.Key, pair.Value);
            }
            return table;
        }

        // Dictionaryの内容をList<>へ変換
        private static List<TPair> ConvertDictionaryToList(Dictionary<TKey, TValue> table)
        {
            List<TPair> list = new List<TPair>();
            if (table != null)
            {
                foreach (KeyValuePair<TKey, TValue> pair in table)
                {
                    // Apply replaces list with new pair objects whose order follows the
                    // dictionary's enumeration.
                    TPair p = new TPair();
                    p.Key = pair.Key;
                    p.Value = pair.Value;

                    list.Add(p);
                }
            }

            return list;
        }
    }

    // 参照元のローカルオブジェクトを格納する
    [System.Serializable]
    public class KeyAndValue<TKey, TValue>
    {
        public TKey Key;
        public TValue Value;
        public KeyAndValue()
        { }
    }
}

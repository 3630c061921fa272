/*
 * Keeps named lists of ItemCustom in one shared dictionary keyed by list name and answers lookups
 * by value and relation. The single instance starts with an empty dictionary that callers fill or
 * replace.
 */
using System;
using System.Collections.Generic;
using SROMasivo.SROService;

namespace SRODesktop.Helper
{
    public sealed class HelperListasExternas
    {
        private static readonly HelperListasExternas _instance = new HelperListasExternas();

        private HelperListasExternas() {
            listas = new Dictionary<string, List<ItemCustom>>();
        }
        public static HelperListasExternas GetInstance
        {
            get
            {
                return _instance;
            }
        }

        public Dictionary<string, List<ItemCustom>> listas { get; private set; }

        public void setListas(Dictionary<string, List<ItemCustom>> aList)
        {
            // Replaces the dictionary itself, so lists added earlier are no longer reachable here.
            listas = aList;
        }
        public void AddLista(String key, List<ItemCustom> aList)
        {
            // Dictionary.Add throws ArgumentException if the key already exists.
            listas.Add(key,aList);
        }

        public bool ExistElement(string key, String aValue, string relationName) 
        {
			// The indexer throws KeyNotFoundException for a list name that was never added.
			List<ItemCustom> aList = listas[key];
            // A null or empty relationName matches any item; otherwise both value and relation
            // must be equal. Example: ("x", "") matches an item with value x whatever its
            // relation.
            return aList.Exists(x => x.Value == aValue && (string.IsNullOrEmpty(relationName) || x.ValueRelation == relationName) );
        }

        public IList<ItemCustom> GetList(string key)
        {
            // Returns the stored list itself, so a caller's changes show up in later lookups.
            return listas[key];
        }
    }
}

namespace TORSATOR
{
    using System.Collections.Generic;
    using ZwSoft.ZwCAD.DatabaseServices;
    using global::GML;

    /// <summary>
    ///  Implements saving namespaces into document xRecord.
    /// </summary>
    class GML_ZWNamespaceStore : GML_NamespaceStore
    {
        /// <summary>
        /// Entries are kept under this key in an XRecord in model space.
        /// </summary>
        private DataStore store;
        private readonly string key = "TorsaTor_GML_Namespaces";
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="tr">active transaction</param>
        internal GML_ZWNamespaceStore( Transaction tr ) 
        {
            // Uses the caller's active transaction; nothing is committed here.
            store = new XRecordInModelSpaceDataStore( tr, key );
        }
        /// <summary>
        /// Writes a prefix-location pair
        /// </summary>
        /// <param name="prefix"></param>
        /// <param name="location"></param>
        public override void Save( string prefix, string location )
        {
            if( PrefixIsForbiden( prefix ) )///No need to add forbiden prefix/uris
                return;
            // Each accepted prefix adds one entry through Append.
            string txt = AsTxt( prefix, location );
            store.Append( txt );
        }
        /// <summary>
        ///  Reads all stored prefix-location pairs.
        /// </summary>
        /// <returns>A list of namespaces</returns>
        public override List<string> readData()
        {
            // Returns the list as the store fills it.
            List<string> lst;
            store.Read(out lst );
            return lst;
        }
    }
}

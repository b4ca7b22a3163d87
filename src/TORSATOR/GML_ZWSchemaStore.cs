/*
 * Stores prefix-to-schema-location pairs in a model-space xrecord under a fixed key, one
 * "prefix|location" string per pair, and reads them back into a dictionary.
 */
namespace TORSATOR
{
    using System.Collections.Generic;
    using ZwSoft.ZwCAD.DatabaseServices;
    using global::GML;

    public class GML_ZWSchemasStore : GML_SchemasStore
    {
        private DataStore store;
        private readonly string key = "TorsaTor_GML_Schemas";
        private readonly char SEPARATOR = '|';
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="tr">active transaction</param>
        public GML_ZWSchemasStore( Transaction tr ) 
        {
            store = new XRecordInModelSpaceDataStore( tr, key );
        }

        /// <summary>
        /// Each call appends; nothing here removes earlier entries, so saving the same prefix twice
        /// stores two strings.
        /// </summary>
        public override void Save( Dictionary<string, string> schemas )
        {
            foreach( var item in schemas )
            {
                string txt = item.Key + SEPARATOR + item.Value;
                store.Append( txt );
            }
        }
        /// <summary>
        ///  Reads all stored prefix-Schema pairs.
        /// </summary>
        /// <returns>A list of prefixes & schemaLocations</returns>
        public override Dictionary<string , string> Read()
        {
            List<string> lst;
            store.Read( out lst );
            Dictionary<string, string> result = new Dictionary<string, string>();
            // Strings that do not split into exactly two parts are skipped, such as a value that
            // contains '|'. For a repeated prefix the later string wins, so "ns|a.xsd" followed by
            // "ns|b.xsd" gives ns mapped to b.xsd.
            lst.ForEach( s => { var arr = s.Split( SEPARATOR ); if( arr.Length == 2 )result[ arr[0] ] = arr[1]; } );
            return result;
        }
    }
}

/*
 * Keeps a GML XML fragment as text in an XRecord under the key "TorsaTor" on a drawing object, and
 * reads it back. All access goes through the transaction given at construction. Save normalises
 * the XML before writing it, ReadText joins the stored pieces, and HasData tests whether the key
 * exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZWLibrary;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR
{
    class GMLXRecordDataStore : GMLDataStore
    {
        protected DBObject _store;

        protected XmlNode _data;
        protected Transaction _tr;
        protected string key = "TorsaTor";

        public GMLXRecordDataStore(DBObject store,Transaction tr)
        {
            _tr = tr;
            _store = store;
        }

        private string ToString(XmlNode data)
        {
            // Re-parsing with XElement reformats the XML. The regex then removes each
            // xmlns:prefix="..." declaration, so prefixed names stay in the text but their
            // namespace bindings do not.
            string xml = XElement.Parse(data.OuterXml).ToString();
            xml = xml.Trim();
            string pattern = " xmlns:(.*?)=(\".*?\")";
            return Regex.Replace(xml, pattern, "");
        }

        public ErrorStatus Save(XmlNode data)
        {
            _data = data;
            // A null node is rejected before the store is checked, and _data still becomes null.
            if (_data == null)
                return ErrorStatus.InvalidInput;

            if (_store == null || _tr == null)
                return (ErrorStatus)374;
            XRecord.Append(_store, key, ToString(_data),_tr);
            return ErrorStatus.OK;
        }

        public string ReadText()
        {
            if (_store == null || _tr == null)
                throw new ArgumentNullException();
            List<string> cds;
            XRecord.Read(_store,key,_tr,out cds);
            // The pieces are joined with no separator, so text stored across several entries comes
            // back as one string.
            return string.Join("", cds);
        }

        public bool HasData()
        {
            if (_store == null || _tr == null)
                return false;
            return XRecord.Has(_store,key,_tr);
        }
    }
}

/*
 * Specialises the GML document builder so that namespaces and schemas come from stores bound to
 * the given drawing transaction. Each property read creates a new store.
 */
using System.Windows;
using ZWLibrary;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.ApplicationServices;
using System.Security.Cryptography.X509Certificates;

namespace TORSATOR
{
    public class GML_DocZWBuilder : global::GML.GMLDocBuilder
	{
		private Transaction _tr;

		public GML_DocZWBuilder(Transaction tr)
		{
			_tr = tr;
		}

		protected override global::GML.GML_NamespaceStore NameSpaceStore { 
			
			get =>new GML_ZWNamespaceStore(_tr);
		}

        protected override global::GML.GML_SchemasStore SchemasStore
        {

            get => new GML_ZWSchemasStore(_tr);
        }
    }
}

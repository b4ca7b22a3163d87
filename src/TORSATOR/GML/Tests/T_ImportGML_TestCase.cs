/*
 * Base for GML import test cases. Initialize opens a transaction, parses the subclass's Text, and
 * passes the node two levels below the converted root to GML_DrawersFactory. The factory builds a
 * drawer, which draws at once. Subclasses read the results through drawn and tr. The base Finalize
 * commits and then erases everything that was drawn.
 */
using GML;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWTests;
using ZWLibrary;
using System.Xml.Linq;
using System.Xml;
using GML.Model;

namespace TORSATOR.GML.Tests
{
    public abstract class T_ImportGML_TestCase : T_TestCase
    {
        protected GML_Drawer _drawer;

        internal abstract string Text { get; }
        /// <summary>
        /// Null until Initialize has created the drawer.
        /// </summary>
        protected ObjectIdCollection drawn { get { return _drawer == null? null : _drawer.Drawn; } }
        /// <summary>
        /// Parses Text afresh on every access, so each use gets a new XElement.
        /// </summary>
        private XElement xDoc
        {
            get
            {
                return XElement.Parse(Text);
            }
        }

        public override ZwSoft.ZwCAD.Runtime.ErrorStatus Initialize()
        {
            base.startTransaction();
            XmlNode node = XML_Node_converter.ToXmlNode(xDoc).FirstChild;
            XmlNode drawerNode = node.FirstChild;
            // The namespace manager comes from the parsed source, so prefixes used in Text must be
            // declared on its root.
            GML_DrawersFactory factory = new GML_DrawersFactory(XML_Node_NamespaceReader.NamespaceManager(xDoc), tr);
            _drawer = factory.Create(drawerNode, true);
            _drawer.Draw();
            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
        }
        public override ZwSoft.ZwCAD.Runtime.ErrorStatus Finalize()
        {
            // Commits first, then erases the drawn entities so they do not remain in the drawing.
            tr.Commit();

            Entities entities = new Entities(drawn);
            entities.Erase();

            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
        }
    }   
}

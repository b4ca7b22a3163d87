namespace TORSATOR
{
    using System.Xml;

    /// <summary>
    ///  Test class,used to debug reading without GIS engine support
    /// </summary>
    class GML_NullDrawer : GML_Drawer
    {
        /// <summary>
        /// There is no transaction and the empty XPath selects nothing, so this never draws.
        /// </summary>
        internal GML_NullDrawer( XmlNode node ) : base( node, true, null ) { }

        internal override void Draw( )
        {
        }

        protected override void Draw( XmlNode data )
        {
        }
        protected override string XPath()
        {
            return "";
        }
    }
}

/*
 * Runs a GML import. Read loads the features from a file through GMLReader and reports progress to
 * the console and to the import log. Evaluate then gives the path, log, reader and axis-swap flag
 * to the shared drawer and lets it draw. The drawer is a static field, so it must be assigned
 * before Evaluate runs, and every importer shares it.
 */
namespace TORSATOR
{
    using global::GML;
    using GIS.Utils;
    using static ZWLibrary.ZWPrinter;
    using System.Xml;
    using System;
    using System.Collections.Generic;
    using ZwSoft.ZwCAD.DatabaseServices;
    using TORSATOR.WFS.Utils;
    using System.IO;
    using System.Linq;

    public class GML_Importer
    {
        GMLReader reader;
        public static IWFSDrawer drawer;
        GisImport_Log _log;
        public bool Inverted;
        
        /// <summary>
        /// Both return null unless the drawer is a SimpleWFSDrawer.
        /// </summary>
        public List<GML_Drawer> Drawers =>  (drawer as SimpleWFSDrawer)?.Drawers;
        public ObjectIdCollection Drawn => (drawer as SimpleWFSDrawer)?.Drawn;

        /// <summary>
        /// Defaults to inverted drawing and forwards to the other constructor.
        /// </summary>
        public GML_Importer( ref GisImport_Log log, bool inverted = true ):this(inverted, ref log)
        {
        }
        private TorsaTor_Text txt = new TorsaTor_Text();
        public GML_Importer( bool inverted, ref GisImport_Log log )
        {
            reader = new GMLReader();
            Inverted = inverted;
            _log = log;
        }
        public void Read(string path)
        {
            Print( "\n" + txt.get( "IDS_Import_StartRead" ) );
            _log.StartToReadFeatures();
            reader.Read( path );
            Print( "\n" + txt.get( "IDS_Import_ReadComplete" ) + string.Format(" {0} ", reader.Features.Count) + txt.get( "IDS_Import_ReadComplete2" ) );
            _log.FeaturesReadComplete(reader.Features.Count);
        }
        public XmlNodeList Features => reader.Features;
        public XmlNamespaceManager Namespaces=>reader.Namespaces;

        public void Evaluate( string path )
        {
            try
            {
                Read( path );
                drawer.Path = path;
                drawer.log = _log;
                drawer.reader = reader;
                drawer.Inverted = Inverted;
                Print( "\n" + txt.get( "IDS_Import_StartDraw" ) );
                drawer.Draw();
                Print( "\n" + txt.get( "IDS_Import_DrawCompleted" ) );
            }
            catch( SystemException se )
            {
                // SystemException-derived failures from reading or drawing end up here, including
                // a drawer that was never assigned; they are printed and logged, not rethrown.
                Print( txt.get( "IDS_Import_failed" ) );
                _log.Print( "Failed to import !!!" );
                _log.Exception( se );
            }
        }
    }
}

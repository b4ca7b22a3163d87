/*
 * Tests run against one GML file imported into the drawing. T_ZbiorDanych_Base keeps the
 * GML_Importer in a static field shared by every derived case. The first Initialize whose importer
 * has no drawers runs the import, and later cases reuse its features, drawers and drawn ids. Each
 * case opens a transaction in Initialize and commits it in Finalize. The expected counts are fixed
 * totals for that particular file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZWLibrary;
using ZWTests;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.DatabaseServices;
using static ZwSoft.ZwCAD.Internal.FeatureTestingCodeFlags;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.ApplicationServices;
using System.Xml;
using GML;

namespace TORSATOR.GML.Tests
{
    /// <summary>
    /// Runs the registered cases in the order they are added here.
    /// </summary>
    public class T_ZbiorDanych: T_TestSuite    {
        public override ZwSoft.ZwCAD.Runtime.ErrorStatus Initialize()
        {
            _tests.Add(typeof(T_ZbiorDanych_Multisurfaces));
            _tests.Add(typeof(T_ZbiorDanych_Polygons));
            _tests.Add(typeof(T_ZbiorDanych_Points));
            _tests.Add(typeof(T_ZbiorDanych_SaveNamespaces));
            _tests.Add(typeof(T_ZbiorDanych_Export));
            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK; 
        }
    }

    public class T_ZbiorDanych_Base : T_TestCase
    {
        /// <summary>
        /// Fixed location of the GML file that the shared importer reads.
        /// </summary>
        protected static string Path = "C:\\Szansa\\TorsaTor\\GML\\Zbiór danych GML.gml";
        static GIS.Utils.GisImport_Log log = new GIS.Utils.GisImport_Log
                                 (
                                    new Library.Logger_Debug(),
                                    "T_ImportBaseGML"
                                 );
        /// <summary>
        /// Static, so one importer and one log are shared by every subclass of T_ZbiorDanych_Base.
        /// </summary>
        static GML_Importer importer = new GML_Importer(true, ref log);

        protected System.Xml.XmlNamespaceManager nsMgr { get => importer.Namespaces; }
        protected XmlNodeList Features { get => importer.Features; }
        protected List<GML_Drawer> Drawers { get => importer.Drawers; }
        protected ObjectIdCollection Drawn { get => importer.Drawn; }

        public override ZwSoft.ZwCAD.Runtime.ErrorStatus Initialize()
        {
            // Imports only while the importer has no drawers; an import that yields none is
            // repeated by the next case.
            if (importer.Drawers.Count == 0) importer.Evaluate(Path);
            base.startTransaction();
            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
        }
        public override ZwSoft.ZwCAD.Runtime.ErrorStatus Finalize()
        {
            // Commits only if a transaction was started.
            if (tr != null) tr.Commit();
            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
        }
    }
    /// <summary>
    /// Builds GML_Curve drawers only for features whose first child has no multisurface, polygon,
    /// point or multicurve geometry but has a curve; with the file at Path this must give 5 drawers
    /// and 295 entities.
    /// </summary>
    public class T_ZbiorDanych_Curve : T_ZbiorDanych_Base
    {
        public override void Evaluate()
        {
            List<GML_Drawer> drawers = new List<GML_Drawer>();
            foreach (XmlNode featureNode in Features)
            {
                // Geometry is searched under the feature element, while the drawer is given the
                // featureMember node.
                XmlNode feature = featureNode.FirstChild;
                XmlNodeList nMultiSurafce = feature.SelectNodes(GML_MultiSurface.xPath, nsMgr);
                if (nMultiSurafce.Count > 0)
                   continue;

                XmlNodeList nPolygon = feature.SelectNodes(GML_Polygon.xPath, nsMgr);
                if (nPolygon.Count > 0)
                   continue;

                XmlNodeList nPoint = feature.SelectNodes(GML_Point.xPath, nsMgr);
                if (nPoint.Count > 0)
                   continue;

                XmlNodeList nMultiCurve = feature.SelectNodes(GML_MultiCurve.xPath, nsMgr);
                if (nMultiCurve.Count > 0)
                   continue;

                XmlNodeList nCurve = feature.SelectNodes(GML_Curve.xPath, nsMgr);
                if (nCurve.Count > 0)
                   drawers.Add(new GML_Curve(featureNode, true, tr));                
             }

            // Drawing happens inside the case's own transaction, which Finalize commits.
            drawers.ForEach(n => n.Draw());

            int expectedEnts = 295;
            int expectedDrawers = 5;
            ZWAssert.Equals(drawers.Count, expectedDrawers);

            ObjectIdCollection drawn = new ObjectIdCollection();
            drawers.ForEach(n => drawn.Add(n.Drawn));
            ZWAssert.Equals(drawn.Count, expectedEnts);
        }
    }
    /// <summary>
    /// Like the curve case, but it stops at multicurves, so a feature with both a curve and a
    /// multicurve counts here; it must give 5 drawers and 204 entities.
    /// </summary>
    public class T_ZbiorDanych_MultiCurve : T_ZbiorDanych_Base
    {
        public override void Evaluate()
        {
            List<GML_Drawer> drawers = new List<GML_Drawer>();
            foreach (XmlNode featureNode in Features)
            {
                XmlNode feature = featureNode.FirstChild;
                XmlNodeList nMultiSurafce = feature.SelectNodes(GML_MultiSurface.xPath, nsMgr);
                if (nMultiSurafce.Count > 0)
                   continue;

                XmlNodeList nPolygon = feature.SelectNodes(GML_Polygon.xPath, nsMgr);
                if (nPolygon.Count > 0)
                   continue;

                XmlNodeList nPoint = feature.SelectNodes(GML_Point.xPath, nsMgr);
                if (nPoint.Count > 0)
                   continue;

                XmlNodeList nMultiCurve = feature.SelectNodes(GML_MultiCurve.xPath, nsMgr);
                if (nMultiCurve.Count > 0)
                    drawers.Add(new GML_MultiCurve(featureNode, true, tr));                
            }

            drawers.ForEach(n => n.Draw());          

            int expectedDrawers = 5;
            int expectedEnts = 204;            

            ZWAssert.Equals(drawers.Count, expectedDrawers);

            ObjectIdCollection drawn = new ObjectIdCollection();
            drawers.ForEach(n => drawn.Add(n.Drawn));
            ZWAssert.Equals(drawn.Count, expectedEnts);
        }
    }
    /// <summary>
    /// Counts the multisurface drawers nested inside the importer's drawers and expects 15. The
    /// foreach casts every drawer to GML_MultiDrawer, so any other drawer type throws
    /// InvalidCastException.
    /// </summary>
    class T_ZbiorDanych_Multisurfaces: T_ZbiorDanych_Base
    {
        public override void Evaluate()
        {            
            List<GML_MultiSurface> actual = new List<GML_MultiSurface>();
            foreach (GML_MultiDrawer drawer in Drawers)
            {
                foreach (GML_Drawer multiSurface in drawer._drawers)
                {
                    if (multiSurface is GML_MultiSurface)
                    {
                        actual.Add(multiSurface as GML_MultiSurface);
                    }
                }
            }
            int expected = 15;
            ZWAssert.Equals(actual.Count, expected);        }
    }
    /// <summary>
    /// Of the drawn entities filtered as polygons, only closed polylines count toward the 331
    /// expected.
    /// </summary>
    public class T_ZbiorDanych_Polygons : T_ZbiorDanych_Base
    {
        public override void Evaluate()
        {
            Entities entities = new Entities(Drawn);
            int expected = 331;  
            
            int actual = 0;
            ObjectIdCollection polygons = entities.Filter(ZWType.Polygon, tr);
            foreach (ObjectId id in polygons)
            {
                Polyline pl = tr.GetObject(id, OpenMode.ForRead) as Polyline;
                if (pl.Closed)
                    actual++;
            }
            ZWAssert.Equals(actual, expected);
        }
    }

    /// <summary>
    /// Expects 1332 drawn entities of point type.
    /// </summary>
    class T_ZbiorDanych_Points : T_ZbiorDanych_Base
    {
        public override void Evaluate()
        {
            Entities entities = new Entities(Drawn);
            int expected = 1332;
            ObjectIdCollection points = entities.Filter(ZWType.Point, tr);            
            ZWAssert.Equals(points.Count, expected);
        }
    }

    /// <summary>
    /// Reads the namespaces stored in the drawing after import and expects the manager to enumerate
    /// 17 prefixes.
    /// </summary>
    public class T_ZbiorDanych_SaveNamespaces : T_ZbiorDanych_Base
    {
        public override void Evaluate()
        {
            GML_NamespaceStore store = new GML_ZWNamespaceStore(tr);
            XmlNamespaceManager ns;
            store.Read(out ns);
            int count = Enumerable.Cast<string>(ns).Count();
            ZWAssert.Equals(count, 17);
        }
    }

    public class T_ZbiorDanych_Export : T_ZbiorDanych_Base
    {        
        /// <summary>
        /// Runs SSGet.All() on every access rather than caching the selection.
        /// </summary>
        ObjectIdCollection ItemsToExport
        {
            get
            {
                return SSGet.All();
            }
        }

        public override void Evaluate()
        {
            GML_Exporter exporter = new GML_Exporter();
            // GetCurrentMethod().Name is "Evaluate" here, so the output file is
            // c:/Szansa/TorsaTor/Evaluate.xml.
            string path = "c:/Szansa/TorsaTor/" + System.Reflection.MethodBase.GetCurrentMethod().Name + ".xml";
            exporter.Path = path;
            
            exporter.Items = ItemsToExport;
            exporter.tr = tr;

            // The selection must hold exactly 1958 objects before exporting.
            ZWAssert.Equals(1958, exporter.Items.Count);

            exporter.Evaluate();

            ZWAssert.True(System.IO.File.Exists(path));
        }
    }
}

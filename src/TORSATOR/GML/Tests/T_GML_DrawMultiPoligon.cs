/*
 * Test case that imports an OGR-style GML document whose single feature holds a MultiPolygon with
 * one polygon ring. Evaluate expects exactly one drawn entity. It then starts a transaction and
 * reads that entity back as a polyline to check its vertex count, first point and closed flag.
 */
using ZWLibrary;
using GIS.Services;
using GML;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZWTests;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR.GML.Tests
{
    internal class T_GML_DrawMultiPoligon : T_ImportGML_TestCase
    {
        /// <summary>
        /// This document uses the gml:coordinates form inside outerBoundaryIs, with comma-separated
        /// x,y pairs separated by spaces. The ring lists five pairs, and the last pair equals the
        /// first.
        /// </summary>
        internal override string Text => @"<?xml version=""1.0"" encoding=""utf-8"" ?>
<ogr:FeatureCollection
     xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""
     xsi:schemaLocation=""http://ogr.maptools.org/ 1875428944.xsd""
     xmlns:ogr=""http://ogr.maptools.org/""
     xmlns:gml=""http://www.opengis.net/gml"">
  <gml:boundedBy>
    <gml:Box>
      <gml:coord><gml:X>283525.1796305896</gml:X><gml:Y>349653.3426232971</gml:Y></gml:coord>
      <gml:coord><gml:X>283568.0507243396</gml:X><gml:Y>349712.1316857971</gml:Y></gml:coord>
    </gml:Box>
  </gml:boundedBy>
                                                                                                
  <gml:featureMember>
    <ogr:_1875428944 fid=""1875428944.0"">
      <ogr:geometryProperty><gml:MultiPolygon srsName = ""EPSG:2180"" ><gml:polygonMember><gml:Polygon><gml:outerBoundaryIs><gml:LinearRing><gml:coordinates>283532.40619309,349712.131685797 283566.48822434,349710.862154547 283568.05072434,349659.885592047 283525.17963059,349653.342623297 283532.40619309,349712.131685797</gml:coordinates></gml:LinearRing></gml:outerBoundaryIs></gml:Polygon></gml:polygonMember></gml:MultiPolygon></ogr:geometryProperty>
      <ogr:Name>marker</ogr:Name>
    </ogr:_1875428944>
  </gml:featureMember>
</ogr:FeatureCollection>";

        public override void Evaluate()
        {
            // The emptiness check and the exact-count check report different status codes, so an
            // empty result can be told apart from a wrong count.
            ZWAssert.False(drawn.Count == 0, (ErrorStatus)93);
            ZWAssert.Equals(drawn.Count, 1, (ErrorStatus)337);
            startTransaction();
            ZWAssert.Error(ErrorStatus.NotImplementedYet);
            // The as cast gives null if the single drawn entity is not a Polyline.
            Polyline polyline = tr.GetObject(drawn[0], OpenMode.ForRead) as Polyline;
            ZWAssert.Equals(polyline.NumberOfVertices, 12, (ErrorStatus)337);
            ZWAssert.True(polyline.GetPoint2dAt(0).GetDistanceTo(new Point2d(5507439.64, 6578338.701316044)) > 0.1, (ErrorStatus)337);
            ZWAssert.False(polyline.Closed, (ErrorStatus)103);
        }
    }
}

/*
 * Text supplies the XML for one polygon feature. Evaluate starts the transaction tr, opens the
 * first id in the inherited drawn list as a Polyline, and checks its vertex count, its first
 * vertex and its Closed flag. The expected values come straight from the posList of the polygon's
 * exterior ring.
 */
using System;

using ZWTests;
using TORSATOR.GML.Tests;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;

namespace TORSATOR
{
    class T_GML_DrawPolygon : T_ImportGML_TestCase
    {
        /// <summary>
        /// The exterior ring's posList holds 22 numbers, read as 11 X Y pairs. The last pair
        /// repeats the first, 5507407.26 6578385.21, which is how a GML LinearRing closes.
        /// </summary>
        internal override string Text => @"<?xml version=""1.0"" encoding=""UTF-8""?>
               <gml:FeatureCollection 
                xmlns:bt=""urn:gugik:specyfikacje:gmlas:modelPodstawowy:1.0"" 
                xmlns:bdz=""urn:gugik:specyfikacje:gmlas:bazaDanychObiektowTopograficznych500:1.0""
                xmlns:gml=""http://www.opengis.net/gml/3.2""
                gml:id=""featureCollection"">
              <gml:featureMember>
		       <bdz:BDZ_BudowlaZiemna gml:id=""PL.PZGiK.7829.BDOT500_71898e12-cc86-429a-860c-ef955b583a34_2019-10-24T17-51-41"">
                <gml:identifier codeSpace = ""http://iip.gov.pl"" > urn:pzgik:id:PL.PZGiK.7829.BDOT500:71898e12-cc86-429a-860c-ef955b583a34:2019-10-24T17: 51:41 </gml:identifier>
                <bdz:startObiekt> 2016-08-01 </bdz:startObiekt>
                <bdz:zrodlo> digitalizacjaIWektoryzacja </bdz:zrodlo>
                 <bdz:idMaterialu>
                  <bt:BT_IdMaterialu>
                   <bt:pierwszyCzlon> P </bt:pierwszyCzlon>
                   <bt:drugiCzlon> 2417 </bt:drugiCzlon>
                   <bt:trzeciCzlon> 2019 </bt:trzeciCzlon>
                   <bt:czwartyCzlon> 3230 </bt:czwartyCzlon>
                  </bt:BT_IdMaterialu>
                 </bdz:idMaterialu>
                 <bdz:geometria>
                  <gml:Polygon gml:id = ""geom.8c218cd7-0943-4d36-a9e3-5fc8f4c692d0"" srsName = ""urn:ogc:def:crs:EPSG::2177"">
                   <gml:exterior>
                    <gml:LinearRing>
                     <gml:posList> 5507407.26 6578385.21 5507413.72 6578384.48 5507414.17 6578388.46 5507407.71 6578389.19 5507412.24 6578396.21 5507417.25 6578399.11 5507414.57 6578380.61 5507410.92 6578364.1 5507407.71 6578365.46 5507404.44 6578376.88 5507407.26 6578385.21 </gml:posList>
                    </gml:LinearRing>
                   </gml:exterior>
                  </gml:Polygon>
                 </bdz:geometria>
                </bdz:BDZ_BudowlaZiemna>
               </gml:featureMember>               
              </gml:FeatureCollection>";
        public override void Evaluate()
        {
            // Reports Ambiguous on an empty drawn list before drawn[0] is read below.
            ZWAssert.False(drawn.Count == 0, ErrorStatus.Ambiguous);

            // Opens tr here, before GetObject uses it on the next step.
            startTransaction();

            // Gives null if the first object is not a Polyline, and reading NumberOfVertices on
            // that null then throws NullReferenceException.
            Polyline p = tr.GetObject(drawn[0], OpenMode.ForRead) as Polyline;

            // 11 matches the pair count in posList, so the repeated closing pair is expected to be
            // kept as its own vertex rather than dropped.
            ZWAssert.Equals(p.NumberOfVertices, 11);


            // Vertex 0 is compared with the first posList pair, 5507407.26 6578385.21.
            ZWAssert.True(p.GetPoint2dAt(0).GetDistanceTo(new Point2d(5507407.26, 6578385.21)) > 0.1);
            // The closing point is kept as the 11th vertex, so the shape is expected to end where
            // it starts without the Closed flag set.
            ZWAssert.False(p.Closed);
        }
    }
}

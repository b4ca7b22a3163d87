/*
 * Imports a GML document holding one BDZ_Jezdnia feature whose geometry is a single open curve,
 * then checks what was drawn. Text holds the input. Evaluate expects exactly one entity id in the
 * inherited drawn list: a 12-vertex open Polyline, which it reads through tr after calling
 * startTransaction.
 */
using System;
using System.Linq;
using TORSATOR.GML.Tests;
using ZWTests;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR
{
	public class T_GML_DrawCurve : T_ImportGML_TestCase
	{
		/// <summary>
		/// The posList holds 24 numbers, read as 12 coordinate pairs, so one LineStringSegment
		/// yields the 12 vertices Evaluate expects.
		/// </summary>
		internal override string Text => @"<?xml version=""1.0"" encoding=""UTF-8""?>
               <gml:FeatureCollection 
                xmlns:bt=""urn:gugik:specyfikacje:gmlas:modelPodstawowy:1.0"" 
                xmlns:bdz=""urn:gugik:specyfikacje:gmlas:bazaDanychObiektowTopograficznych500:1.0""
                xmlns:gml=""http://www.opengis.net/gml/3.2""
                gml:id=""featureCollection"">
              <gml:featureMember>
                <bdz:BDZ_Jezdnia gml:id = ""PL.PZGiK.7829.BDOT500_682247bb-a093-48de-aa9d-2134d683e378_2015-12-22T19-00-00"">
                 <gml:identifier codeSpace = ""http://iip.gov.pl""> urn:pzgik: id: PL.PZGiK.7829.BDOT500:682247bb-a093-48de-aa9d-2134d683e378:2015-12-22 T19:00:00 </gml:identifier>
                  <bdz:startObiekt> 2015-12-22 </bdz:startObiekt>
                   <bdz:zrodlo> digitalizacjaIWektoryzacja </bdz:zrodlo>
                   <bdz:idMaterialu>
                   <bt:BT_IdMaterialu>
                    <bt:pierwszyCzlon> P </bt:pierwszyCzlon>
                    <bt:drugiCzlon> 2417 </bt:drugiCzlon>
                    <bt:trzeciCzlon> 2016 </bt:trzeciCzlon>
                    <bt:czwartyCzlon> 2646 </bt:czwartyCzlon>
                   </bt:BT_IdMaterialu>
                  </bdz:idMaterialu>
                  <bdz:geometria>
                  <gml:Curve gml:id = ""geom.0fb23c02-5e01-45b8-822e-a22af02dc00f"" srsName = ""urn:ogc:def:crs:EPSG::2177"">
                   <gml:segments>
                     <gml:LineStringSegment>
                      <gml:posList> 5507439.64 6578338.7 5507421.07 6578346.3 5507408.71 6578351.17 5507398.71 6578381.97 5507402.0 6578383.83 5507403.31 6578380.8 5507407.71 6578365.46 5507408.68 6578364.99 5507408.2 6578363.58 5507411.22 6578353.24 5507430.7 6578345.55 5507440.1 6578341.77 </gml:posList>
                     </gml:LineStringSegment>
                    </gml:segments>
                  </gml:Curve>
                 </bdz:geometria>
                </bdz:BDZ_Jezdnia>
               </gml:featureMember>            
              </gml:FeatureCollection>";
		public override void Evaluate()
		{
			// The zero check comes first so that an empty import reports MissingRequiredArgument
			// rather than the BadArgument of the exact-count check.
			ZWAssert.False(drawn.Count == 0, ErrorStatus.MissingRequiredArgument);
			ZWAssert.Equals(drawn.Count, 1, ErrorStatus.BadArgument);
			// tr is read only after this call, so it must come before GetObject.
			startTransaction();
			Polyline plLine = (tr.GetObject(drawn[0], OpenMode.ForRead)) as Polyline;
			ZWAssert.Equals(plLine.NumberOfVertices, 12, ErrorStatus.BadArgument);
			// Passes only if the first vertex lies more than 0.1 units from the first posList pair
			// taken in written order. For example, a vertex at (6578338.7, 5507439.64) would pass.
			ZWAssert.True(plLine.GetPoint2dAt(0).GetDistanceTo(new Point2d(5.50743964E+06, 6.5783387E+06)) > 0.1, ErrorStatus.BadArgument);
			// The first pair (5507439.64, 6578338.7) and the last pair (5507440.1, 6578341.77)
			// differ, so the curve is open.
			ZWAssert.False(plLine.Closed, ErrorStatus.DwgOutOfRange);
		}
	}
}

/*
 * Test case that imports one GML feature with two geometries, a polygon ring and a directional
 * curve, and checks that exactly two entities are drawn. The document comes from Text. Evaluate
 * uses _drawer, drawn and tr as supplied by T_ImportGML_TestCase: it asserts the count and
 * recolours the result. Finalize then commits and zooms to the extents.
 */
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;
using ZWTests;

namespace TORSATOR.GML.Tests
{
    internal class T_GML_DrawComplex : T_ImportGML_TestCase
    {
        /// <summary>
        /// The polygon posList holds five coordinate pairs, and the last pair repeats the first to
        /// close the ring. The curve has a single LineStringSegment with two pairs. These two
        /// geometry elements are the source of the count checked in Evaluate.
        /// </summary>
        internal override string Text
        {
            get => @"<?xml version=""1.0"" encoding=""UTF-8""?>
               <gml:FeatureCollection 
                xmlns:bt=""urn:gugik:specyfikacje:gmlas:modelPodstawowy:1.0"" 
                xmlns:bdz=""urn:gugik:specyfikacje:gmlas:bazaDanychObiektowTopograficznych500:1.0""
                xmlns:egb=""urn: gugik: specyfikacje: gmlas: ewidencjaGruntowBudynkow: 1.0"" 
                xmlns:gml=""http://www.opengis.net/gml/3.2""
                xmlns:xlink=""http://www.w3.org/1999/xlink"" 
                gml:id=""featureCollection"">
                 <gml:featureMember>
		          <egb:EGB_ObiektTrwaleZwiazanyZBudynkiem gml:id=""PL.PZGiK.5018.EGiB_6cf5ce2d-97df-4d7d-983e-a345eaeeca68_2019-10-29T22-09-24"">
                   <gml:identifier codeSpace = ""http://iip.gov.pl"" > urn:pzgik:id:PL.PZGiK.5018.EGiB:6cf5ce2d-97df-4d7d-983e-a345eaeeca68:2019-10-29T22:09:24 </gml:identifier>
                    <egb:idIIP>
                     <bt:BT_Identyfikator>
                      <bt:lokalnyId>6cf5ce2d-97df-4d7d-983e-a345eaeeca68</bt:lokalnyId>
                      <bt:przestrzenNazw>PL.PZGiK.5018.EGiB</bt:przestrzenNazw>
                      <bt:wersjaId>2019-10-29T22:09:24</bt:wersjaId>
                     </bt:BT_Identyfikator>
                    </egb:idIIP>
                    <egb:startObiekt>2019-10-25T01:26:11</egb:startObiekt>
                    <egb:startWersjaObiekt>2019-10-29T22:09:24</egb:startWersjaObiekt>
                    <egb:podstawaPrawnaUtworzeniaWersjiObiektu xlink:href = ""urn:pzgik:id:PL.PZGiK.5018.EGiB:5e1b99b9-6e57-4bb9-a315-d35795c7bfdd""/>
                    <egb:geometria>
                     <gml:Polygon gml:id=""geom.c06797a6-b4ed-4a80-ab3c-2b010cad9f65"" srsName = ""urn:ogc:def:crs:EPSG::2177"">
                      <gml:exterior>
                       <gml:LinearRing>
                        <gml:posList> 5507557.06 6578343.9 5507556.57 6578342.61 5507558.13 6578342.02 5507558.62 6578343.31 5507557.06 6578343.9 </gml:posList>
                       </gml:LinearRing>
                      </gml:exterior>
                     </gml:Polygon>
                    </egb:geometria>
                   <egb:rodzajObiektuZwiazanegoZBudynkiem> 4 </egb:rodzajObiektuZwiazanegoZBudynkiem>
                   <egb:poliliniaKierunkowa>
                    <gml:Curve gml:id=""geom.398c9f47-3027-445a-9b14-0cfeeaaa4d23"" srsName=""urn:ogc:def:crs:EPSG::2177"">
                     <gml:segments>
                      <gml:LineStringSegment>
                       <gml:posList> 5507556.57 6578342.61 5507553.03 6578333.26 </gml:posList>
                      </gml:LineStringSegment>
                     </gml:segments>
                    </gml:Curve>
                   </egb:poliliniaKierunkowa>
                   <egb:budynekZElementamiTrwaleZwiazanymi xlink:href=""urn:pzgik:id:PL.PZGiK.5018.EGiB:240a83bd-c9e1-4e70-8129-a7316140146a""/>
                  </egb:EGB_ObiektTrwaleZwiazanyZBudynkiem>
                 </gml:featureMember>
                </gml:FeatureCollection>";
        }

        public override void Evaluate()
        {
            // The expected 2 matches the two geometry elements in Text: one polygon and one curve.
            ZWAssert.Equals(_drawer.Drawn.Count, 2);
            // Colour index 2 is applied through tr, so the change is kept only when Finalize
            // commits that transaction.
            new Entities(drawn).SetColor(2, tr);
        }

        public override ErrorStatus Finalize()
        {
            // Committing first keeps the drawn and recoloured entities. Zoom.Extends afterwards
            // brings them into view.
            tr.Commit();
            Zoom.Extends();
            return ErrorStatus.OK;
        }
    }
}

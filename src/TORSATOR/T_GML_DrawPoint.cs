/*
 * Text supplies the XML for the inherited import test case. Evaluate reads the first id in the
 * inherited drawn list through the transaction tr, and Finalize commits tr and reports OK.
 * Evaluate opens objects through tr without starting it, so tr has to be open before Evaluate
 * runs, and Finalize has to come after it.
 */
using ZWTests;
using TORSATOR.GML.Tests;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR
{
    class T_GML_DrawPoint : T_ImportGML_TestCase
    {
        /// <summary>
        /// Error status attached to the position assertion, which keeps its failure apart from the
        /// empty-result check that reports Ambiguous.
        /// </summary>
        private const ErrorStatus PositionStatus = (ErrorStatus)337;

        /// <summary>
        /// Holds one feature member whose geometry is a single gml:Point with one X Y pair in EPSG
        /// 2177. It also carries a height value of 457.0, which the checks below do not read.
        /// </summary>
        internal override string Text => @"<?xml version=""1.0"" encoding=""UTF-8""?>
               <gml:FeatureCollection 
                xmlns:bt=""urn:gugik:specyfikacje:gmlas:modelPodstawowy:1.0"" 
                xmlns:bdz=""urn:gugik:specyfikacje:gmlas:bazaDanychObiektowTopograficznych500:1.0""
                xmlns:gml=""http://www.opengis.net/gml/3.2""
                gml:id=""featureCollection"">
              <gml:featureMember>
               <bdz:BDZ_PunktOOkreslonejWysokosci gml:id=""PL.PZGiK.7829.BDOT500_b1d3ca9d-f490-4b92-bbdc-9a62c781bfa1_2019-09-28T10-41-41"">
                <gml:identifier codeSpace = ""http://iip.gov.pl""> urn:pzgik:id:PL.PZGiK.7829.BDOT500:b1d3ca9d-f490-4b92-bbdc-9a62c781bfa1:2019-09-28T10:41:41</gml:identifier>
                <bdz:idIIP>
                  <bt:BT_Identyfikator>
                   <bt:lokalnyId>b1d3ca9d-f490-4b92-bbdc-9a62c781bfa1</bt:lokalnyId>
                   <bt:przestrzenNazw>PL.PZGiK.7829.BDOT500</bt:przestrzenNazw>
                   <bt:wersjaId>2019-09-28T10:41:41</bt:wersjaId>
                 </bt:BT_Identyfikator>
                </bdz:idIIP>
                <bdz:startObiekt>2015-12-22</bdz:startObiekt>
                <bdz:cyklZyciaObiektu>
                 <bt:BT_CyklZyciaInfo>
                  <bt:poczatekWersjiObiektu>2019-09-28T10:41:41</bt:poczatekWersjiObiektu>
                 </bt:BT_CyklZyciaInfo>
                </bdz:cyklZyciaObiektu>
                <bdz:zrodlo>digitalizacjaIWektoryzacja</bdz:zrodlo>
                <bdz:idMaterialu>
                 <bt:BT_IdMaterialu>
                  <bt:pierwszyCzlon>P</bt:pierwszyCzlon>
                  <bt:drugiCzlon>2417</bt:drugiCzlon>
                  <bt:trzeciCzlon>2016</bt:trzeciCzlon>
                  <bt:czwartyCzlon>2646</bt:czwartyCzlon>
                 </bt:BT_IdMaterialu>
                </bdz:idMaterialu>
                <bdz:geometria>
                 <gml:Point gml:id=""geom.bfd88385-36ce-4321-b174-24fda872b185"" srsName=""urn:ogc:def:crs:EPSG::2177"">
                  <gml:pos>5507475.9 6578377.47</gml:pos>
                 </gml:Point>
                </bdz:geometria>
                <bdz:rodzajPunktu>punktWysokosciowyNaturalny</bdz:rodzajPunktu>
                <bdz:rzednaGory>457.0</bdz:rzednaGory>
               </bdz:BDZ_PunktOOkreslonejWysokosci>
              </gml:featureMember>               
            </gml:FeatureCollection>";
        public override void Evaluate()
        {
            // Reports Ambiguous when drawn is empty, because drawn[0] on the next line needs at
            // least one id.
            ZWAssert.False(drawn.Count == 0, ErrorStatus.Ambiguous);
            // The as cast gives null when the first object is not a DBPoint, and reading Position
            // on that null then throws NullReferenceException.
            DBPoint p = tr.GetObject(drawn[0], OpenMode.ForRead) as DBPoint;

            // The expected point takes the gml:pos pair as X and Y and sets Z to 0, because the
            // source gives only two coordinates.
            ZWAssert.True(p.Position.DistanceTo(new Point3d(5507475.90, 6578377.47, 0)) > 0.1, PositionStatus);


        }
        public override ErrorStatus Finalize()
        {
            // Commits the transaction that Evaluate read from, so it is finished before the test
            // reports OK.
            tr.Commit();
            return ErrorStatus.OK;
        }
    }
}

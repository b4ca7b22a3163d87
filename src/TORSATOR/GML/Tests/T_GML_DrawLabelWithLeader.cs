/*
 * Test case that imports one cartographic object with two text labels and checks that three
 * entities are drawn; only the first label has a leader curve. Initialize runs the base set-up
 * before recolouring drawn with colour index 1. Evaluate compares the drawer's Drawn count with
 * the expected number.
 */
using GIS.Services;
using GML;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;
using ZWTests;

namespace TORSATOR.GML.Tests
{
    internal class T_GML_DrawLabelWithLeader : T_ImportGML_TestCase
    {
        internal override string Text
        {
            // The first label has a point position, a three-point leader posList and justification
            // 1. The second has only a point position and justification 7. Both labels share the
            // font, height 4, rotation 90 and the same three kolor values.
            get => @"<?xml version=""1.0"" encoding=""UTF-8""?>
				   <gml:FeatureCollection 
					xmlns:bt=""urn:gugik:specyfikacje:gmlas:modelPodstawowy:1.0"" 
					xmlns:bdz=""urn:gugik:specyfikacje:gmlas:bazaDanychObiektowTopograficznych500:1.0""
					xmlns:egb=""urn: gugik: specyfikacje: gmlas: ewidencjaGruntowBudynkow: 1.0"" 
					xmlns:gml=""http://www.opengis.net/gml/3.2""
					xmlns:xlink=""http://www.w3.org/1999/xlink"" 
					gml:id=""featureCollection"">
				<gml:featureMember>
				 <bt:KR_ObiektKarto gml:id=""KR_ObiektKarto.4379309"">
				  <gml:identifier codeSpace=""http://iip.gov.pl""> 4379309 </gml:identifier>
				   <bt:mianownikSkali> 500 </bt:mianownikSkali>
					<bt:kodKarto> SUPS01_05 </bt:kodKarto>
					 <bt:geometriaKarto/>
					  <bt:etykieta>
					   <bt:KR_Etykieta>
						<bt:tekst> 444.37 </bt:tekst>
						 <bt:czcionka>
						  <bt:KR_KrojPisma>
						   <bt:nazwaCzcionki> Arial </bt:nazwaCzcionki>
						   <bt:wysCzcionki> 4 </bt:wysCzcionki>
						   <bt:pogrubienie> false </bt:pogrubienie>
						   <bt:kursywa> true </bt:kursywa>
						   <bt:podkreslenie> false </bt:podkreslenie>
						   <bt:kolor> 128 </bt:kolor>
						   <bt:kolor> 51 </bt:kolor>
						   <bt:kolor> 0 </bt:kolor>
						  </bt:KR_KrojPisma>
						 </bt:czcionka>
						 <bt:geometriaKarto>
						  <gml:Point gml:id=""geom.83b452ad-ccba-406c-9a0d-f35f4c08160b"" srsName=""urn:ogc:def:crs:EPSG::2177"">
						   <gml:pos> 5507413.21 6578402.24 </gml:pos>
						  </gml:Point>
						 </bt:geometriaKarto>
						 <bt:odnosnik>
						  <gml:Curve gml:id=""geom.cf243d96-eb01-487d-8e64-6a86616647af"" srsName=""urn:ogc:def:crs:EPSG::2177"">
						   <gml:segments>
							<gml:LineStringSegment>
							 <gml:posList> 5507415.95 6578402.15 5507413.21 6578402.24 5507413.21 6578403.24 </gml:posList>
							</gml:LineStringSegment>
						   </gml:segments>
						  </gml:Curve>
						 </bt:odnosnik>
						 <bt:katObrotu> 90.0000 </bt:katObrotu>
						 <bt:justyfikacja> 1 </bt:justyfikacja>
						</bt:KR_Etykieta>
					   </bt:etykieta>
					   <bt:etykieta>
						<bt:KR_Etykieta>
						<bt:tekst> 442.83 </bt:tekst>
						<bt:czcionka>
						 <bt:KR_KrojPisma>
						  <bt:nazwaCzcionki> Arial </bt:nazwaCzcionki>
						  <bt:wysCzcionki> 4 </bt:wysCzcionki>
						  <bt:pogrubienie> false </bt:pogrubienie>
						  <bt:kursywa> true </bt:kursywa>
						  <bt:podkreslenie> false </bt:podkreslenie>
						  <bt:kolor> 128 </bt:kolor>
						  <bt:kolor> 51 </bt:kolor>
						  <bt:kolor> 0 </bt:kolor>
						 </bt:KR_KrojPisma>
						</bt:czcionka>
						<bt:geometriaKarto>
						 <gml:Point gml:id=""geom.a4cce733-ec54-41b0-a8d7-adffa4ed9a73"" srsName=""urn:ogc:def:crs:EPSG::2177"">
						  <gml:pos> 5507412.41 6578402.24 </gml:pos>
						 </gml:Point>
						</bt:geometriaKarto>
						<bt:katObrotu> 90.0000 </bt:katObrotu>
						<bt:justyfikacja> 7 </bt:justyfikacja>
					   </bt:KR_Etykieta>
					  </bt:etykieta>
					  <bt:katObrotu> 90.0000 </bt:katObrotu>
					  <bt:obiektPrzedstawiany>
					  <bt:BT_ReferencjaDoObiektu>
					  <bt:idIIP>
					  <bt:BT_Identyfikator>
					  <bt:lokalnyId> b1512292 - 900c - 46ad - 97a9 - 9bb2d3ee987b </bt:lokalnyId>
					  <bt:przestrzenNazw> PL.PZGiK.7828.GESUT </bt:przestrzenNazw>
					  <bt:wersjaId> 2020 - 03 - 11T11: 12:37 </bt:wersjaId>
					 </bt:BT_Identyfikator>
					</bt:idIIP>
				   </bt:BT_ReferencjaDoObiektu>
				  </bt:obiektPrzedstawiany>
				 </bt:KR_ObiektKarto>
				</gml:featureMember>
			   </gml:FeatureCollection>";
        }

        public override ErrorStatus Initialize()
        {
            // The base set-up must run before the recolouring, which acts on whatever drawn holds
            // afterwards.
            base.Initialize();
            new Entities(drawn).SetColor(1, tr);
            return ErrorStatus.OK;
        }

        public override void Evaluate()
        {
            // Three corresponds to the two labels in Text plus the single leader curve attached to
            // the first label.
            int expectedCount = 3;
            ZWAssert.Equals(_drawer.Drawn.Count, expectedCount);
        }
    }
}

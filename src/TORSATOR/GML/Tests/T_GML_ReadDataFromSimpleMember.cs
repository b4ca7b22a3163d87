/*
 * Checks that one GML feature member survives being drawn and read back. The base class draws Text
 * during Initialize. Evaluate then rebuilds GML from the drawn entities with
 * GML_FeatureCollection_Reader and compares the feature gml:id, the lokalnyId value and the
 * polygon gml:id with the source. Finalize overrides the base one, so the drawn entity is
 * recoloured and kept rather than erased, and it commits the transaction that the base Initialize
 * opened.
 */
using System;
using ZWLibrary;
using ZWTests;
using GML;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.DatabaseServices;
using System.Xml;

namespace TORSATOR.GML.Tests
{
    /// <summary>
    /// Relies on Initialize from T_ImportGML_TestCase having set _drawer and tr before Evaluate
    /// runs.
    /// </summary>
    class T_GML_ReadDataFromSimpleMember : T_ImportGML_TestCase
    {
        /// <summary>
        /// Colour index passed to Entities.SetColor in Finalize.
        /// </summary>
        public int ORANGE { get { return 30; } }
        /// <summary>
        /// Source GML with one BDZ_BudowlaZiemna member whose geometry is a ring of eleven
        /// coordinate pairs, the last repeating the first; its gml:id, lokalnyId and Polygon gml:id
        /// are the literals asserted in Evaluate.
        /// </summary>
        internal override string Text => @"<?xml version=""1.0"" encoding=""UTF-8""?>
                <gml:FeatureCollection xmlns:bt = ""urn:gugik:specyfikacje:gmlas:modelPodstawowy:1.0""
                       xmlns:bdz = ""urn:gugik:specyfikacje:gmlas:bazaDanychObiektowTopograficznych500:1.0""
                       xmlns:ges = ""urn:gugik:specyfikacje:gmlas:geodezyjnaEwidencjaSieciUzbrojeniaTerenu:1.0""
                       xmlns:egb = ""urn:gugik:specyfikacje:gmlas:ewidencjaGruntowBudynkow:1.0""
                       xmlns:rcw = ""urn:gugik:specyfikacje:gmlas:rejestrCenIWartosciNieruchomosci:1.0""
                       xmlns:os = ""urn:gugik:specyfikacje:gmlas:osnowaGeodezyjna:1.0""
                       xmlns:mua = ""urn:gugik:specyfikacje:gmlas:ewidencjaMiejscowosciUlicAdresow:1.0""
                       xmlns:sw = ""urn:gugik:specyfikacje:gmlas:geodezyjnePomiarySytuacyjnoWysokosciowe:1.0""
                       xmlns:k1 = ""obiektyInstrukcjiK1:1.0""
                       xmlns:gml = ""http://www.opengis.net/gml/3.2""
                       xmlns:gmd = ""http://www.isotc211.org/2005/gmd""
                       xmlns:gco = ""http://www.isotc211.org/2005/gco""
                       xmlns:xlink = ""http://www.w3.org/1999/xlink""
                       xmlns:xsi = ""http://www.w3.org/2001/XMLSchema-instance""
                       xsi:schemaLocation = ""urn:gugik:specyfikacje:gmlas:modelPodstawowy:1.0 BT_ModelPodstawowy.xsd 
                                               urn:gugik:specyfikacje:gmlas:bazaDanychObiektowTopograficznych500:1.0 BDOT500.xsd
                                                urn:gugik:specyfikacje:gmlas:geodezyjnaEwidencjaSieciUzbrojeniaTerenu: 1.0 GESUT.xsd
                                                urn:gugik:specyfikacje:gmlas:ewidencjaGruntowBudynkow: 1.0 EGB_OgolnyObiekt.xsd
                                                urn:gugik:specyfikacje:gmlas:rejestrCenIWartosciNieruchomosci: 1.0 RCW_RCiWN.xsd
                                                urn:gugik:specyfikacje:gmlas:osnowaGeodezyjna: 1.0 OS_Osnowa.xsd
                                                urn:gugik:specyfikacje:gmlas:ewidencjaMiejscowosciUlicAdresow: 1.0 AD_EMUiA.xsd
                                                urn:gugik:specyfikacje:gmlas:geodezyjnePomiarySytuacyjnoWysokosciowe: 1.0 SW_SYTWYS.xsd
                                                obiektyInstrukcjiK1:1.0 http://geomatyka-krakow.pl/gml/v1/K1.xsd 
                                                http://www.opengis.net/gml/3.2 http://schemas.opengis.net/gml/3.2.1/gml.xsd""
                        gml:id=""featureCollection"">
<gml:featureMember>
<bdz:BDZ_BudowlaZiemna gml:id = ""PL.PZGiK.7829.BDOT500_71898e12-cc86-429a-860c-ef955b583a34_2019-10-24T17-51-41"">
 <gml:identifier codeSpace = ""http://iip.gov.pl""> urn:pzgik:id:PL.PZGiK.7829.BDOT500:71898e12-cc86-429a-860c-ef955b583a34:2019-10-24T17:51:41 </gml:identifier>
  <bdz:idIIP>
   <bt:BT_Identyfikator>
    <bt:lokalnyId>71898e12-cc86-429a-860c-ef955b583a34</bt:lokalnyId>
     <bt:przestrzenNazw> PL.PZGiK.7829.BDOT500 </bt:przestrzenNazw>
     <bt:wersjaId> 2019-10-24T17: 51:41 </bt:wersjaId>
    </bt:BT_Identyfikator>
   </bdz:idIIP>
   <bdz:startObiekt>2016-08-01</bdz:startObiekt>
   <bdz:cyklZyciaObiektu>
    <bt:BT_CyklZyciaInfo>
     <bt:poczatekWersjiObiektu> 2019-10-24T17: 51:41 </bt:poczatekWersjiObiektu>
    </bt:BT_CyklZyciaInfo>
   </bdz:cyklZyciaObiektu>
   <bdz:zrodlo> digitalizacjaIWektoryzacja </bdz:zrodlo>
   <bdz:idMaterialu>
    <bt:BT_IdMaterialu>
     <bt:pierwszyCzlon> P </bt:pierwszyCzlon>
     <bt:drugiCzlon> 2417 </bt:drugiCzlon>
     <bt:trzeciCzlon> 2016 </bt:trzeciCzlon>
     <bt:czwartyCzlon> 2646 </bt:czwartyCzlon>
    </bt:BT_IdMaterialu>
   </bdz:idMaterialu>
   <bdz:idMaterialu>
    <bt:BT_IdMaterialu>
     <bt:pierwszyCzlon> P </bt:pierwszyCzlon>
     <bt:drugiCzlon> 2417 </bt:drugiCzlon>
     <bt:trzeciCzlon> 2019 </bt:trzeciCzlon>
     <bt:czwartyCzlon> 3230 </bt:czwartyCzlon>
    </bt:BT_IdMaterialu>
   </bdz:idMaterialu>
   <bdz:geometria>
    <gml:Polygon gml:id=""geom.8c218cd7-0943-4d36-a9e3-5fc8f4c692d0""
                 srsName=""urn:ogc:def:crs:EPSG::2177"">
     <gml:exterior>
      <gml:LinearRing>
       <gml:posList> 5507407.26 6578385.21 5507413.72 6578384.48 5507414.17 6578388.46 5507407.71 6578389.19 5507412.24 6578396.21 5507417.25 6578399.11 5507414.57 6578380.61 5507410.92 6578364.1 5507407.71 6578365.46 5507404.44 6578376.88 5507407.26 6578385.21 </gml:posList>
      </gml:LinearRing>
     </gml:exterior>
    </gml:Polygon>
   </bdz:geometria>
   <bdz:rodzajBudZiemn> skarpaNieumocniona </bdz:rodzajBudZiemn>
   <bdz:rodzajMatBudZiemn> gruntNaturalny </bdz:rodzajMatBudZiemn>
   <bdz:poczatekGorySkarpy srsName = ""urn:ogc:def:crs:EPSG::2177""> 5507417.25 6578399.11 </bdz:poczatekGorySkarpy>
   <bdz:koniecGorySkarpy srsName = ""urn:ogc:def:crs:EPSG::2177""> 5507410.92 6578364.1 </bdz:koniecGorySkarpy>
  </bdz:BDZ_BudowlaZiemna>
 </gml:featureMember>
</gml:FeatureCollection> ";
      

        [ZWTests.TestMethod]
        public override void Evaluate()
        {
            // The single feature member must yield exactly one drawn entity.
            ZWAssert.Equals(drawn.Count, 1);
            // Rebuilds GML from the drawn ids within the transaction still open from Initialize.
            GML_FeatureCollection_Reader reader = new GML_FeatureCollection_Reader(_drawer.Drawn, tr);
            System.Xml.XmlNode node = reader.AsXMLNode();
            ZWAssert.NotNull(node);

            // Expects the returned node's first child to be the collection, holding a single
            // featureMember.
            System.Xml.XmlNode featureCollection = node.FirstChild;
            ZWAssert.Equals(featureCollection.ChildNodes.Count, 1);

            System.Xml.XmlNode featureMembers = featureCollection.FirstChild;
            // member is the feature element itself, the only child of featureMember.
            System.Xml.XmlNode member = featureMembers.FirstChild;

            ZWAssert.NotNull(member.Attributes);

            // Reads the first attribute, so the reader must write gml:id before any other
            // attribute on the feature.
            string actualFeatureID = member.Attributes[0].Value;
            ZWAssert.Equals(actualFeatureID, "PL.PZGiK.7829.BDOT500_71898e12-cc86-429a-860c-ef955b583a34_2019-10-24T17-51-41");
          
            // Walks from identifier to its sibling idIIP, then to BT_Identyfikator and lokalnyId,
            // so the reader must emit these elements in the same order as Text; an extra or
            // missing leading element shifts the path.
            string actualIIP_member = member.FirstChild.NextSibling.FirstChild.FirstChild.InnerText;
            ZWAssert.Equals(actualIIP_member, "71898e12-cc86-429a-860c-ef955b583a34");

            // Prefixes in GML_Polygon.xPath are resolved with the namespaces declared on the
            // rebuilt node, so the reader must declare them there.
            System.Xml.XmlNode geometry = member.SelectSingleNode(GML_Polygon.xPath, XML_NamespacesReader.NameSpaces(node));
            ZWAssert.NotNull(geometry.Attributes);

            // As with the feature, the polygon's gml:id is expected as its first attribute.
            string actualBorderID = geometry.Attributes[0].Value;
            ZWAssert.Equals(actualBorderID, "geom.8c218cd7-0943-4d36-a9e3-5fc8f4c692d0");            
        }
        /// <summary>
        /// Does not call the base Finalize, so the drawn entity is not erased; the colour change
        /// happens before the commit so that it is saved with it.
        /// </summary>
        public override ZwSoft.ZwCAD.Runtime.ErrorStatus Finalize()
        {
            Entities entities = new Entities(drawn);
            entities.SetColor(ORANGE, tr);  
            tr.Commit();
            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
        }
    }
}

/*
 * Test that reuses the output of the curve-drawing test and reads it back through
 * GML_FeatureCollection_Reader. It checks that the resulting node is non-empty and is named
 * featureMember.
 */
using GML;
using System;
using System.Linq;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;
using ZWTests;

namespace TORSATOR.GML.Tests
{
    public class T_GML_Entity_Reader : T_GML_DrawCurve
    {
        public override void Evaluate()
        {
            startTransaction();
            GML_FeatureCollection_Reader _xmlReader = new
                GML_FeatureCollection_Reader(drawn, tr);
            var doc = _xmlReader.AsXMLNode();
            ZWAssert.NotNull(doc);
            ZWAssert.True(doc.HasChildNodes, (ErrorStatus)130);
            ZWAssert.Equals(doc.LocalName, "featureMember", (ErrorStatus)338);
            // The namespace manager is built from the read-back node itself, and the test expects
            // no gml:Curve element anywhere in it.
            var list = doc.SelectNodes("//gml:Curve", global::GML.XML_NamespacesReader.NameSpaces(doc));
            ZWAssert.Equals(list.Count, 0, (ErrorStatus)22);
        }
    }
}

/*
 * Imports a larger sample GML file, then checks the number of drawers created and the number of
 * drawn ids against fixed per-category counts.
 */
using GIS.Utils;
using System;
using System.Linq;
using ZWTests;

namespace TORSATOR
{
    public class T_ImportZbiorDanychGML : ZWTests.T_TestCase
    {
        public string Path = @"C:\Szansa\TorsaTor\GML\Zbiór danych GML.gml";

        public override ZwSoft.ZwCAD.Runtime.ErrorStatus Finalize()
        {
            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
        }

        public override void Evaluate()
        {
            
            var log = new GisImport_Log(new Library.Logger_Debug(), "T_ImportBaseGML");
            var parser = new GML_Importer(true, ref log);
            parser.Evaluate(Path);

            ZWAssert.Equals(parser.Drawers.Count, 3035);

            var ids = parser.Drawn;
            var gmlCurve = 287;
            var gmlPolygon = 499;
            var gmlLines = 1332;

            // The expected id count is the sum of the three categories: 287 + 499 + 1332 = 2118,
            // fewer than the 3035 drawers checked above.
            ZWAssert.Equals(ids.Count, gmlPolygon + gmlLines + gmlCurve);
        }
    }
}

/*
 * Test that runs the GML importer on a GML file at a fixed path, logging to the debug logger. It
 * checks that 34 entities are drawn and that the first two carry initialised GML entity data.
 */
using GIS.Utils;
using Library;
using System;
using System.IO;
using System.Linq;
using ZwSoft.ZwCAD.Runtime;
using ZWTests;

namespace TORSATOR.GML.Tests
{
    class T_GML_DrawSampleGesut : T_TestCase
    {
        public string Path = @"b:\NortaVel\2024\0.00\Tests\#98\gesut_GML.gml";

        public override void Evaluate()
        {
            GisImport_Log log = new GisImport_Log(new Logger_Debug(), "T_ImportBaseGML");
            GML_Importer importer = new GML_Importer(true, ref log);
            importer.Evaluate(Path);
            
            var d = importer.Drawn;
            ZWAssert.Equals(d.Count, 34, (ErrorStatus)337);
            // Only the first two drawn ids are checked for GML entity data.
            ZWAssert.True(new GML_Entity(d[0]).IsInitialized());
            ZWAssert.True(new GML_Entity(d[1]).IsInitialized());
        }
    }
}

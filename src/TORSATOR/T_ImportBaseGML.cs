/*
 * Imports a sample GML file through GML_Importer with a debug logger, expects two drawn ids, and
 * checks that each id forms an initialized GML entity.
 */
using GIS.Utils;
using GML;
using System.IO;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.DatabaseServices;
using System;
using System.Runtime.ConstrainedExecution;
using ZWTests;

namespace TORSATOR
{
    public class T_ImportBaseGML : ZWTests.T_TestCase
    {
        /// <summary>
        /// A public field, so the input file can be swapped before Evaluate runs.
        /// </summary>
        public string Path = @"C:\Szansa\TorsaTor\GML\T_ImportBaseGML.gml";

        public override void Evaluate()
        {
            var log = new GisImport_Log(new Library.Logger_Debug(), "T_ImportBaseGML");
            var parser = new GML_Importer(true, ref log);
            parser.Evaluate(Path);
            var ids = parser.Drawn;

            ZWAssert.Equals(ids.Count, 2);
            ZWAssert.True(new GML_Entity(ids[0]).IsInitialized());
            ZWAssert.True(new GML_Entity(ids[1]).IsInitialized());
        }
    }
}

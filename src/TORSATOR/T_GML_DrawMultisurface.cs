/*
 * Reuses the multicurve drawing test, checks that something was drawn and that the count is 24,
 * and overrides Finalize to return OK without further work.
 */
using GIS;
using GML;
using System;
using System.Linq;
using ZWTests;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR
{
    public class T_GML_Print_MultiCurve : T_GML_DrawMulticurve
    {
        public override void Evaluate()
        {
            ZWAssert.False(drawn.Count == 0);

            ZWAssert.Equals(drawn.Count, 24);
        }

        public override ZwSoft.ZwCAD.Runtime.ErrorStatus Finalize()
        {
            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
        }
    }
}

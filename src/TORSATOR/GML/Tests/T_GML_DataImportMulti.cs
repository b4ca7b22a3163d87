/*
 * Test suite whose Evaluate only reports the NotImplementedYet status through ZWAssert.
 */
using ZWTests;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using GML;

namespace TORSATOR.GML.Tests
{   
    internal class T_WFS : T_TestSuite
    {        
        public override void Evaluate()
        {
            ZWAssert.Error(ZwSoft.ZwCAD.Runtime.ErrorStatus.NotImplementedYet);
        }
    }
}

/*
 * Test that reuses the complex-member reading test and checks that the first drawn entity belongs
 * to exactly one group.
 */
using System;
using System.Linq;
using ZWTests;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.GML.Tests
{
    class T_GML_GroupFromComplexMember: T_GML_ReadDataFromComplexMember
    {
        public override void Evaluate()
        {
            ZWAssert.NotNull(drawn);
            ZWAssert.True(drawn.Count > 0);
            var groups = GroupReader.GetGroups(drawn[0], tr);
            ZWAssert.Equals(groups.Count,1);
        }
    }
}

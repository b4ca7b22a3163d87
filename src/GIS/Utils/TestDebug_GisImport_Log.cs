/*
 * A GisImport_Log that writes to a Library.Logger_Debug and passes the command on unchanged.
 */
namespace GIS.Utils
{
    public class TestDebug_GisImport_Log : GisImport_Log
    {
        public TestDebug_GisImport_Log(string cmd) : base(new Library.Logger_Debug(), cmd)
        {
        }
    }
}

/*
 * Sends log messages to Debug.WriteLine, which only DEBUG builds keep.
 */
namespace Library
{
    public class Logger_Debug : Logger
    {
        public override void Print(string message)
        {
            System.Diagnostics.Debug.WriteLine(message);
        }
    }
}

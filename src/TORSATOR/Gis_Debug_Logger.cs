/*
 * A logger subclass that starts with Mute set and passes each message unchanged to the base Print.
 */
using ZWLibrary;


namespace TORSATOR
{
    public class Gis_Debug_Logger : MuttableLogger_Command
    {
        public Gis_Debug_Logger()
        {
            Mute = true;
        }
        public override void Print(string message)
        {
            base.Print(message);
        }
    }
}

namespace ZWLibrary
{
    // Log on the command line that can be muted.
    public class MuttableLogger_Command : Logger_Command
    {
        public bool Mute { get; set; }

        public override void Print(string message)
        {
            if (Mute) return;
            base.Print(message);
        }
    }
}

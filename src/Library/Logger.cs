/*
 * Base for log outputs; each subclass decides where messages go.
 */
namespace Library
{
    public abstract class Logger
    {
        public abstract void Print(string message);
    }
}

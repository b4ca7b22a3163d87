/*
 * Looks up user-interface text by an identifier, used for dialog captions.
 */
namespace Library
{
    public interface ITextProvider
    {
        string get(string id);
    }
}

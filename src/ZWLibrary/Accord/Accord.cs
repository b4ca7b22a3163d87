// Namespace imported by the first commit's SHP tests; none of its types is used.
namespace ZWLibrary.Accord
{
}

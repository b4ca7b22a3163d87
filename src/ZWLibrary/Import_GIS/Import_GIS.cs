// Namespace imported by the first commit's SHP import command; none of its types is used.
namespace ZWLibrary.Import_GIS
{
}

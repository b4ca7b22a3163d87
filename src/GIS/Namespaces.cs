// Namespaces the first commit imports (GML_Import_cmd.cs, GML tests, SHP QIX tests) that hold no type of their own.
namespace GIS.Gml { }
namespace GIS.Services { }
namespace GIS.SHP.Import.Tests { }

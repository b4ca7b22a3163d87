using System.Collections.Generic;

namespace GIS.ViewModel
{
    // symbol libraries known to the import dialog: name -> folder
    public interface ILibrariesRepo
    {
        /// <summary>
        /// Keyed by library name; each value is that library's folder.
        /// </summary>
        Dictionary<string, string> Maps { get; set; }
    }
}

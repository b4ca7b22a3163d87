/*
 * Defines the Gis_Import command as a TorsaTor variant of the shared shapefile import command. It
 * supplies its own libraries repository and default import options, and then calls Run.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using GIS.Shp;
using GIS.ViewModel;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

using Library;
using TORSATOR;
using NortaVel;
using ZWLibrary;
using ZWLibrary.Import_GIS;

namespace TorsaTor.Commands
{
    public class NortaVelMapsRepo : ILibrariesRepo
    {
        public Dictionary<string /* name */, string /* path*/> Maps { get; set; }
        public NortaVelMapsRepo()
        {
            // Maps, from name to path, starts empty.
            Maps = new Dictionary<string, string>();
        }
    }

    public class TorsaTor_SHP_Import_cmd : NortaVel.SHP_Import_cmd
    {
        protected override ILibrariesRepo LibrariesRepository { get => _libraries; set => _libraries = value; }
        /// <summary>
        /// Each command instance gets its own repository, with an empty map list.
        /// </summary>
        ILibrariesRepo _libraries = new NortaVelMapsRepo();

        [CommandMethod("Gis_Import")]
        public static void DrawSHP()
        {
            using SHP_Import_cmd c = new TorsaTor_SHP_Import_cmd();
            c.Run();
        }
        protected override SHP_Import_options createOptions()
        {
            return new SHP_Import_Default_options(); ;
        }
    }
}

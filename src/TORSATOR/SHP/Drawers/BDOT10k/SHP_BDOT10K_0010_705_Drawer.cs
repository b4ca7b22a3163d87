/*
 * Configures a clipped multi-block area drawer for the "0010_705" symbol. The constructor reads
 * settings from a fixed ini file and looks up the segment block named in those settings. The shape
 * is passed on with no format block or part.
 */
using System.Collections.Generic;

using ZwSoft.ZwCAD.DatabaseServices;

using DotSpatial.Data;
using Library;
using TORSATOR.SHP.Drawers.Components;
using ZWLibrary;

namespace TORSATOR.SHP.Drawers.BDOT10k {
	class SHP_BDOT10K_0010_705_Drawer : Components.SHP_ClippedMultiBlockShapeDrawer {

		public SHP_BDOT10K_0010_705_Drawer(Shape shape,
		
		ref BlockTableRecord Space, ref Transaction tr) : base(shape,null,null,
			ref Space, ref tr) {

			// The reader splits entries on "=" and takes only the first settings group stored
			// under "0010_705".
			this.config = new Library.Config_Reader(configPath,"=").Configs.Get("0010_705")[0];
			// The "Segment" setting names the block that is resolved here and later repeated
			// inside the clipped area.
			this._segment = Blocks.ByName(config.AsString("Segment"));

		}

		/// <summary>
		/// The path is hard-coded and absolute, so the file must exist on that drive.
		/// </summary>
		public string rasterPath { get => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\BDOT 10k\Symbols\0010_705.tif"; }
		/// <summary>
		/// The property is static so the constructor can read it before the object is fully built.
		/// </summary>
		public static string configPath { get => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\BDOT 10k\Symbols.ini"; }
	}
}

/*
 * Fills an area part with a cluster of rasters built from a segment path and a config. The clipped
 * area drawer then moves the raster cluster and clips it to the part contour. No format block
 * definition is passed.
 */
using DotSpatial.Data;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

using ZWLibrary;
using ZWLibrary.Decorators;
using ZWLibrary.services;


using dsx = DotSpatial.Data;
using dsg = DotSpatial.Data;
using ws = System.Windows;

namespace TORSATOR.SHP.Drawers.Components {
	class SHP_ClippedRasterPartDrawer : SHP_Clipped_Area_Part_drawer {


		/// <summary>
		/// The raster filler is created inside the base call, so it shares the same space and
		/// transaction as the area drawer.
		/// </summary>
		public SHP_ClippedRasterPartDrawer(PartRange part, Library.Config cfg,string segmentPath,
		
		ref BlockTableRecord space, ref Transaction tr) : base(part,
			new SHP_FillDrawer_ClasterOfRasters(segmentPath,cfg,ref space,ref tr),
			null,ref space, ref tr) {


		}
	}
}

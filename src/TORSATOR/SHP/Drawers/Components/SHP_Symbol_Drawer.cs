/*
 * Places a copy of a template block at the centre of a contour's extents. The copy is scaled and
 * rotated from the contour's longest edge. The template is cloned into a new pseudo-anonymous
 * block first, so its polyline widths can be pre-divided by the scale. That way the widths look
 * the same as in the template once the reference is scaled.
 */
using System;

using DotSpatial.Data;

using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.DatabaseServices;

using ZWLibrary;
using ZWLibrary.Decorators;
using ZWLibrary.services;

namespace TORSATOR.SHP.Drawers.Components {
	class SHP_Symbol_Drawer : SHP_Drawer {

		private BlockTableRecord orgin;
		private BlockReference symbol;

		private Polyline Contour;
		public SHP_Symbol_Drawer(Polyline contour, BlockTableRecord orgin, Library.Config cfg,
		ref BlockTableRecord space, ref Transaction tr) : base(cfg, ref space, ref tr) {

			this.Contour = contour;
			this.orgin = orgin;

		}



		public override void Draw() {

			// The name prefix is the template name plus "_", so each placement gets its own copy
			// of the block.
			BlockTableRecord cloned = BlockFactory.CreatePseudoAnonymous(symbolNamePrefix, tr);
			BlockFactory.Clone(orgin, cloned, tr);


			// For a size of 4 and a template width of 0.2, the copy holds 0.05, which scales back
			// to 0.2.
			double widthFactor = 1 / calSymbolSize();

			BlockTableRecordEnumerator ee = cloned.GetEnumerator();
			while (ee.MoveNext()) {
				Polyline polyline = tr.GetObject(ee.Current, OpenMode.ForWrite) as Polyline;
				if (polyline!=null) {
					polyline.ConstantWidth *= widthFactor;
				}
			}





			// The position is fixed before insertion. Rotation and scale are applied to the
			// reference after it is inserted.
			symbol = new BlockReference(symbolPosition(), cloned.ObjectId);

			BlockReferenceExtender.Insert(symbol, this.space.ObjectId, tr);


			symbol.Rotation = calSymbolRotation();
			symbol.ScaleFactors = new Scale3d(calSymbolSize());
		}

		private string symbolNamePrefix { get => orgin.Name + "_"; }

		protected virtual Point3d symbolPosition() {
			return this.EdgeCenter;
		}

		/// <summary>
		/// Without a contour, the symbol goes to the world origin.
		/// </summary>
		protected Point3d EdgeCenter {
			get {
				if (this.Contour == null) return Point3d.Origin;
				return Contour.GeomExtents.Center();
			}
		}

		/// <summary>
		/// The size is 1 unless "Size" equals "HalfLongestEdgeLenght", ignoring case. In that case
		/// a longest edge of 10 gives 5. The edge runs from vertex index−1 to vertex index.
		/// </summary>
		protected virtual double calSymbolSize() {

			if (this.Contour == null) return 1.0;
			double size = 1.0;
			string mode = config.AsString("Size");
			if (string.Equals(mode, "HalfLongestEdgeLenght", StringComparison.InvariantCultureIgnoreCase)) {

				Polyline polyline = Contour;
				int longestEdgeIndex = PolylineLongestEdgeFinder.LongestEdgeIndex(polyline);
				size = (polyline.GetPoint3dAt(longestEdgeIndex - 1) - polyline.GetPoint3dAt(longestEdgeIndex)).Length * 0.5;
			}

			return size;

		}

		/// <summary>
		/// The rotation is the longest edge's angle from the Y axis. Angles above π/2 are mirrored,
		/// so 2π/3 becomes π/3. Without a contour, the rotation is 0.
		/// </summary>
		protected virtual double calSymbolRotation() {

			if (this.Contour == null) return 0.0;

			Polyline polyline = Contour;

			double rotation = PolylineLongestEdgeFinder.LongestEdgeRotation(polyline, Vector3d.YAxis);
			if (rotation > Math.PI * 0.5) rotation = Math.PI - rotation;

			return rotation;
		}
	}
}

/*
 * Fills a contour with a hatch that copies a template hatch. It first builds a SOLID hatch on the
 * contour as its outer loop, then switches to the template's pattern. Next it copies the
 * template's properties, sets the hatch origin to the contour's start point, and moves the contour
 * above the hatch in draw order. For a patterned hatch with a positive "FillWidth", it also
 * explodes the pattern into polylines of that width.
 */
using System;
using System.Collections.Generic;
using DotSpatial.Data;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

using ZWLibrary;

namespace TORSATOR.SHP.Drawers.Components {
	class SHP_FillDrawer_Hatch : SHP_FillDrawer {
		private Hatch Fill;
		private Hatch origin;

		public SHP_FillDrawer_Hatch(
		Hatch org,
		ObjectId contour,
		Library.Config config,
		PartRange part,
		ref BlockTableRecord space,
		ref Transaction tr) : base(config, part, ref space, ref tr) {
			origin = org;
			// The contour is opened for read here. Later steps cast it to a Polyline to take its
			// start point.
			Contour = tr.GetObject(contour, OpenMode.ForRead) as Entity;
		}

		public override void Draw() {
			try {
				Fill = new Hatch();
				Add(Fill);

				ObjectIdCollection ss = new ObjectIdCollection();
				ss.Add(Contour.ObjectId);

				// The hatch is evaluated as SOLID first, so a template pattern that cannot be
				// applied still leaves a valid solid fill. The error is printed and not raised.
				Fill.AppendLoop(HatchLoopTypes.Outermost, ss);
				Fill.SetHatchPattern(HatchPatternType.PreDefined, "SOLID");
				Fill.EvaluateHatch(true);


				try {
					Fill.SetHatchPattern(origin.PatternType, origin.PatternName);
					Fill.EvaluateHatch(true);
				}
				catch (System.Exception etx) {
					ZWLibrary.ZWPrinter.Print(etx);
				}

				var contourAsPolyline = Contour as Polyline;
				Point3d start = contourAsPolyline.StartPoint;
				// Anchoring the pattern at the contour's start point ties the pattern's placement
				// to the shape rather than to the world origin.
				Fill.Origin = start.As2D();

				this.format(Fill,origin);

				this.moveOriginAbove();

				// Only patterned hatches with a positive "FillWidth" continue to the line
				// conversion.
				if (!needToExplodeHatch()) return;

				this.formatFillLines();

			}
			catch (System.Exception e) {
				ZWLibrary.ZWPrinter.Print(e);

			}



		}

		public override Entity Drawn { get => Fill; }
		/// <summary>
		/// Each exploded piece becomes a two-point polyline that takes the hatch's properties. The
		/// width is then set on all of them.
		/// </summary>
		private void formatFillLines() {
			DBObjectCollection pieces = new DBObjectCollection();
			Fill.Explode(pieces);

			var ee = pieces.GetEnumerator();

			List<Polyline> drawns = new List<Polyline>();
			Polyline polyline;
			while (ee.MoveNext()) {
				Line line = ee.Current as Line;

				ZWLibrary.ZWDrawer.AddPolyline(line.StartPoint,line.EndPoint,tr,out polyline,space);
				ZWLibrary.Decorators.PropertiesClone.Format(polyline, Fill);
				drawns.Add(polyline);
			}

			double width = config.AsDouble("FillWidth");
			if (width > 0.0001) drawns.ForEach(l => l.ConstantWidth = width);

		}

		private bool needToExplodeHatch() {
			// The pattern name is checked before the config, so a SOLID fill never needs a config.
			if (string.Compare(Fill.PatternName, "SOLID") == 0) return false;
			if (config == null) return false;
			double width = config.AsDouble("FillWidth");
			if (width > 0.0001) return true;
			return false;
		}

		/// <summary>
		/// Moves the contour, not the hatch, to the top of the draw order so the outline stays
		/// visible over the fill.
		/// </summary>
		public void moveOriginAbove() {
			var draworder = tr.GetObject(space.DrawOrderTableId, OpenMode.ForWrite) as DrawOrderTable;
			var ss = new ObjectIdCollection();
			ss.Add(Contour.ObjectId);
			draworder.MoveToTop(ss);

		}

		private void format(Hatch hatch, Hatch origin) {

			ZWLibrary.Decorators.PropertiesClone.Format(hatch, origin);
		}



	}
}

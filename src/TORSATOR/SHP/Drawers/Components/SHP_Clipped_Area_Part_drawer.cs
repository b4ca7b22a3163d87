/*
 * Fills an area part by drawing its contour, handing that contour to a fill drawer, moving the
 * fill onto the contour, and clipping the fill to the contour. Drawing happens straight into the
 * space rather than into a block. No symbol is placed, and the contour is marked for erasure.
 * Drawn exposes the fill rather than the contour, so callers get the clipped result.
 */
using System;

using DotSpatial.Data;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

using ZWLibrary;
using ZWLibrary.services;


namespace TORSATOR.SHP.Drawers.Components {
	internal abstract class SHP_Clipped_Area_Part_drawer : SHP_DrawerArea {

		protected SHP_FillDrawer _filler;
		public SHP_Clipped_Area_Part_drawer(PartRange part,
		SHP_FillDrawer filler, BlockTableRecord formatAsBlockDef,
		ref BlockTableRecord space, ref Transaction tr) : base(part,formatAsBlockDef, ref space, ref tr) {
			_filler = filler;
		}

		/// <summary>
		/// Returning false makes the contour and fill go straight into the space.
		/// </summary>
		protected override bool drawInBlock() {
			return false;
		}

		protected override void drawContour() {
			base.drawContour();
		}

		/// <summary>
		/// Left empty so that no symbol is added to the clipped area.
		/// </summary>
		protected override void drawSymbol() {

		}
		protected override bool needToEraseContour() {
			return true;
		}

		/// <summary>
		/// The filler needs the contour before Draw. If it produced nothing, the method returns
		/// early and skips both the move and the clip.
		/// </summary>
		protected override void drawFilling() {
			_filler.Contour = contourDrawer.Drawn;
			_filler.Draw();

			if (_filler.Drawn == null) return;
			// This moves the fill by the vector to the contour's lower-left extents corner, so the
			// fill's own origin ends up at that corner.
			_filler.Drawn.TransformBy(Matrix3d.Displacement(this.symbolPosition().GetAsVector()));

			

			this.DBClip();
		}

		public override Entity Drawn {
			get {
				return _filler.Drawn;
			}
		}
		/// <summary>
		/// Clips the fill, which must be a block reference, to the contour's vertices. Only vertex
		/// positions are collected, so arc bulges in the contour become straight clip edges.
		/// </summary>
		private void DBClip() {

			BlockReference block = _filler.Drawn as BlockReference;
			Polyline polyline = contourDrawer.Drawn as Polyline;
			Point2dCollection pts = new Point2dCollection();

			for(int i=0;i<polyline.NumberOfVertices;i++) {
				pts.Add(polyline.GetPoint2dAt(i));
			}

			BlockClip clp = new BlockClip(block, tr);
			clp.Clip(pts, false);

		}


		/// <summary>
		/// Runs the CLIP command with command echo turned off. It restores the saved CMDECHO value
		/// after the command and also after any printed exception.
		/// </summary>
		private void Clip() {
			ZWVariable echo = new ZWVariable("CMDECHO");
			int echovalue = echo.GetAsInt();
			echo.Set(0);

			try {


				ResultBuffer buffer = new ResultBuffer();
				buffer.Add(new TypedValue((int)LispDataType.Text, "_CLIP"));
				buffer.Add(new TypedValue((int)LispDataType.ObjectId, _filler.Drawn.ObjectId));
				buffer.Add(new TypedValue((int)LispDataType.Text, "_N"));
				buffer.Add(new TypedValue((int)LispDataType.Text, "_S"));
				buffer.Add(new TypedValue((int)LispDataType.ObjectId, contourDrawer.Drawn.ObjectId));

				ZwSoft.ZwCAD.EditorInput.Editor ed = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
				ed.Command(buffer);
				ZWPrinter.NewLine();
				ZWLibrary.ZWPrinter.Print("CLIP");
				Cmd.WaitToTheEnd("CLIP");
			}
			catch (System.Exception ex) {
				ZWLibrary.ZWPrinter.Print(ex);

			}
			echo.Set(echovalue);

		}

		/// <summary>
		/// Both the fill offset and the symbol anchor use the lower-left corner of the contour
		/// extents.
		/// </summary>
		protected Point3d symbolPosition() {
			return contourDrawer.Drawn.GeometricExtents.MinPoint;
		}



	}
}

/*
 * Drags a table entity so it follows the cursor, and offers a keyword that rescales it during the
 * drag. Sampler stores each cursor point in m_tempPoint, which comes from the base jig, and Update
 * moves the table's Position to that point. Evaluate runs one drag. Choosing the keyword asks for
 * a number, resizes the table about the current point and returns false so the drag can run again.
 * Every other outcome returns true. Scale holds the factor last applied, and resize undoes it
 * before applying a new one.
 */
using ZWLibrary;

namespace TORSATOR
{

	public class TableJigMover : JigMover
	{
		public TableJigMover (ZwSoft.ZwCAD.DatabaseServices.Entity ent) : base(ent)
		{
			Message = TorsaTor_Text.Get("IDS_TableMover_Prompt");
		}


		/// <summary>
		/// Built anew on each get. The base point at the origin with UseBasePoint set gives a
		/// rubber-band line from the origin. A plain Enter is accepted and yields
		/// PromptStatus.None, which Evaluate treats as finished.
		/// </summary>
		public override  ZwSoft.ZwCAD.EditorInput.JigPromptPointOptions options
		{
			get
			{
				var point = new ZwSoft.ZwCAD.EditorInput.JigPromptPointOptions();

				point.BasePoint       = ZwSoft.ZwCAD.Geometry.Point3d.Origin;
				point.UseBasePoint    = true;

				point.Message         = base.Message;
				point.UserInputControls = ZwSoft.ZwCAD.EditorInput.UserInputControls.NullResponseAccepted | 
										  ZwSoft.ZwCAD.EditorInput.UserInputControls.NoZeroResponseAccepted |
										  ZwSoft.ZwCAD.EditorInput.UserInputControls.GovernedByOrthoMode;

				point.SetMessageAndKeywords (base.Message + " [" + TorsaTor_Text.Get("IDS_TableMover_ScaleKWord") + "]: ", TorsaTor_Text.Get("IDS_TableMover_ScaleKWord"));

				return point;
			}
		}


		public double Scale {get;set;}


		public override bool Evaluate ()
		{
			ZwSoft.ZwCAD.ApplicationServices.Document dwg = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
			ZwSoft.ZwCAD.EditorInput.Editor ed = dwg.Editor;

			ZwSoft.ZwCAD.EditorInput.PromptResult prResult = ed.Drag (this);
			if (prResult == null)
			{
				ZWPrinter.Print (ZwSoft.ZwCAD.Runtime.ErrorStatus.InvalidInput);
				return true;
			}

			switch (prResult.Status)
			{
				case ZwSoft.ZwCAD.EditorInput.PromptStatus.Keyword:
					// resize must run before Scale is assigned, because it reads the old Scale to
					// undo the previous factor.
					double res = askForScale();
					resize (res);

					Scale = res;
					break;
				case ZwSoft.ZwCAD.EditorInput.PromptStatus.Cancel:
				case ZwSoft.ZwCAD.EditorInput.PromptStatus.Error:
				case ZwSoft.ZwCAD.EditorInput.PromptStatus.None:
				case ZwSoft.ZwCAD.EditorInput.PromptStatus.OK:
				default:
					return true;
			}

			return false;		//from jig actions wait to input new data
		}


		private double askForScale ()
		{
			ZwSoft.ZwCAD.ApplicationServices.Document dwg = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
			ZwSoft.ZwCAD.EditorInput.Editor ed = dwg.Editor;

			ZwSoft.ZwCAD.EditorInput.PromptDoubleOptions pno = new ZwSoft.ZwCAD.EditorInput.PromptDoubleOptions (TorsaTor_Text.Get("IDS_TableMover_NewScalePrompt"));
			ZwSoft.ZwCAD.EditorInput.PromptDoubleResult pdresult = ed.GetDouble (pno);
			// On cancel or any other non-OK reply the current Scale comes back, so resize scales
			// by 1/Scale and then by Scale, and the geometry ends where it started.
			if (pdresult.Status != ZwSoft.ZwCAD.EditorInput.PromptStatus.OK)
				return Scale;

			return pdresult.Value;
		}


		private void resize (double newSize)
		{
			ZwSoft.ZwCAD.DatabaseServices.Table table = this.Entity as ZwSoft.ZwCAD.DatabaseServices.Table;
			// Example: with Scale 2 and newSize 3, curSize is 0.5. The table is scaled by 0.5 and
			// then by 3 about m_tempPoint, and ScaleFactors becomes 1.5 on every axis.
			double curSize = 1.0 / this.Scale;
			ZwSoft.ZwCAD.Geometry.Matrix3d oldMat = ZwSoft.ZwCAD.Geometry.Matrix3d.Scaling (curSize, m_tempPoint);
			table.TransformBy (oldMat);

			ZwSoft.ZwCAD.Geometry.Matrix3d mat = ZwSoft.ZwCAD.Geometry.Matrix3d.Scaling (newSize, m_tempPoint);
			table.TransformBy (mat);

			table.ScaleFactors = new ZwSoft.ZwCAD.Geometry.Scale3d (curSize * newSize, curSize * newSize, curSize * newSize);

			table.GenerateLayout();
		}


    protected override bool Update()
		{
			(this.Entity as ZwSoft.ZwCAD.DatabaseServices.Table).Position = this.m_tempPoint;

			return true;
		}


		protected override ZwSoft.ZwCAD.EditorInput.SamplerStatus Sampler (ZwSoft.ZwCAD.EditorInput.JigPrompts prompts)
		{
			ZwSoft.ZwCAD.DatabaseServices.BlockReference table = (ZwSoft.ZwCAD.DatabaseServices.BlockReference) this.Entity;

			ZwSoft.ZwCAD.EditorInput.PromptPointResult dres = prompts.AcquirePoint (options);

			if (dres.Status == ZwSoft.ZwCAD.EditorInput.PromptStatus.OK)
			{
				// Returning NoChange for an unchanged point skips Update and the redraw.
				if (m_tempPoint == dres.Value)
					return ZwSoft.ZwCAD.EditorInput.SamplerStatus.NoChange;

				this.m_tempPoint = dres.Value;

				return ZwSoft.ZwCAD.EditorInput.SamplerStatus.OK;
			}

			return ZwSoft.ZwCAD.EditorInput.SamplerStatus.Cancel;
		}
	}
}

/*
 * Draws one polygon part as an area: a closed contour styled after a template block definition,
 * hatch fillings copied from the template's hatches, and an optional symbol block named by
 * configuration. When configuration asks for it, or the template holds more than one entity, the
 * pieces go into a new block definition. A reference to that block is inserted into the original
 * space, and space is repointed to the block for all later drawing. Draw runs contour, filling and
 * symbol in that order, because both fillings and the symbol are built from the contour. The
 * contour is erased at the end when the template contains no polyline.
 */
using System.Collections.Generic;
using System.Linq;
using DotSpatial.Data;
using TORSATOR.SHP.Drawers.Components;
using TORSATOR.SHP.model;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
namespace TORSATOR.SHP
{
	internal class SHP_DrawerArea : SHP_PolygonDrawer
	{
		public List<SHP_FillDrawer> Fillings;
		public SHP_Symbol_Drawer Symbol;
		private BlockReference spaceAsBlockReference;
		public ObjectIdCollection Allitems;
		protected BlockTableRecord origin;
		protected SHP_Contours_AsInBlock contourDrawer;

		/// <summary>
		/// The template block definition may be null; then no filling is drawn, the contour is kept
		/// and the block name falls back to the configuration name.
		/// </summary>
		public SHP_DrawerArea(PartRange part, BlockTableRecord formatAsBlockDef, ref BlockTableRecord space, ref Transaction tr) : base(part, ref space, ref tr)
		{
			Fillings = new List<SHP_FillDrawer>();
			Allitems = new ObjectIdCollection();
			origin = formatAsBlockDef;
			this.tr = tr;
		}

		public override void Draw()
		{
			// initSpace must run before drawContour, since it replaces space and sets
			// spaceAsBlockReference, both of which the contour drawer receives.
			if (drawInBlock()) initSpace();
			drawContour();
			drawFilling();
			drawSymbol();
			// The contour is erased only at the end because filling and symbol depend on it; Drawn
			// then falls through to the block reference or the first filling.
			if (needToEraseContour())
			{
				contourDrawer.Drawn.Erase();
				contourDrawer.Drawn = null;
			}
		}

		protected virtual bool drawInBlock()
		{
			if (configRequiresJoinAsBlock()) return true;
			if (originHasManyEntities()) return true;
			return false;
		}

		private bool originHasManyEntities()
		{
			if (origin == null) return false;
			var refE = origin.Cast<ObjectId>();
			int c = refE.Count();
			return c > 1;
		}

		private bool configRequiresJoinAsBlock()
		{
			return config != null && string.Compare(config.AsString("JoinAsBlock"), "+") == 0;
		}

		protected void initSpace()
		{
			var block = ZWLibrary.BlockFactory.CreatePseudoAnonymous(spaceBlockName, tr);
			// The reference sits at the origin with no transform, so entities drawn into the block
			// keep the coordinates they would have had in the original space.
			spaceAsBlockReference = new BlockReference(Point3d.Origin, block.ObjectId);
			spaceAsBlockReference.Insert(space.ObjectId, tr);
			ShpAreaAsBlock.Mark(spaceAsBlockReference, tr);
			// From here on space is the new block, and because it is passed by ref to later
			// drawers, they all draw inside it.
			space = block;
		}

		protected string spaceBlockName
		{
			get
			{
				if (origin != null) return origin.Name + "_";
				if (config != null) return config.Name + "_";
				return "";
			}
		}

		public override Entity Drawn
		{
			get
			{
				if (spaceAsBlockReference != null) return spaceAsBlockReference;
				if (contourDrawer.Drawn != null) return contourDrawer.Drawn;
				if (Fillings.Count > 0) return Fillings[0].Drawn;
				return null;
			}
		}

		protected virtual void drawContour()
		{
			contourDrawer = new SHP_Contours_AsInBlock(_part, origin, ref space, spaceAsBlockReference, ref tr);
			contourDrawer.Draw();
			Allitems.Add(contourDrawer.AllDrawns);
		}

		protected virtual bool needToEraseContour()
		{
			// Returns false as soon as any template entity is a Polyline or derives from one, and
			// keeps the contour when there is no template.
			if (origin == null) return false;
			var refE = origin.GetEnumerator();
			while (refE.MoveNext())
			{
				if (refE.Current.ObjectClass.IsDerivedFrom(RXObject.GetClass(typeof(Polyline))))
					return false;
			}
			return true;
		}

		protected virtual void drawFilling()
		{
			if (origin == null) return;
			var refE = origin.GetEnumerator();
			while (refE.MoveNext())
			{
				if (refE.Current.ObjectClass.IsDerivedFrom(RXObject.GetClass(typeof(Hatch))))
					drawFillLike(tr.GetObject(refE.Current, OpenMode.ForRead) as Hatch);
			}
		}

		private void drawFillLike(Hatch org)
		{
			if (org == null) return;
			// Each fill drawer is tied to the contour's ObjectId, so drawContour must already have
			// run.
			var d = new SHP_FillDrawer_Hatch(org, contourDrawer.Drawn.ObjectId, config, _part, ref space, ref tr);
			d.Draw();
			Fillings.Add(d);
		}

		protected virtual void drawSymbol()
		{
			var sn = SymbolName;
			// Skips silently when configuration names no symbol or when no block of that name
			// exists.
			if (string.IsNullOrEmpty(sn)) return;
			if (!ZWLibrary.Blocks.Has(sn)) return;
			Symbol = new SHP_Symbol_Drawer(contourDrawer.Drawn as Polyline, ZWLibrary.Blocks.ByName(sn), config, ref space, ref tr);
			Symbol.Draw();
		}

		protected virtual string SymbolName
		{
			get
			{
				if (config == null) return "";
				return config.AsString("Symbol");
			}
		}

		protected Point3d EdgeCenter
		{
			get
			{
				return contourDrawer.Drawn.GeomExtents.Center();
			}
		}
	}
}

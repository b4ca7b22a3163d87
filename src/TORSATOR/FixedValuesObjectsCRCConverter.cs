/*
 * Reprojects a set of drawing entities from Source to Target inside one transaction on the active
 * document. Convert opens the transaction and keeps it in _tr, so the per-type transform overloads
 * can open sub-objects such as polyline vertices. It commits only after every id has been handled.
 * The list dispatcher picks an overload by entity type, and each overload moves the entity's
 * defining points through ZWPointConverter. Unknown types are printed and left unmoved. Any
 * exception is printed and rethrown, so the using block disposes the transaction without
 * committing.
 */
using DotSpatial.Projections;
using GIS.CRC;
using NetTopologySuite.Geometries;
using System;
using System.Linq;
using System.Text;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using Point = NetTopologySuite.Geometries.Point;

using ZWLibrary;
using ZwSoft.ZwCAD.ApplicationServices;

namespace TORSATOR
{
	public class FixedValuesObjectsCRCConverter : ICRCConverter
	{
		private ObjectIdCollection _items;
		private Transaction _tr;

		public FixedValuesObjectsCRCConverter(ObjectIdCollection items,
			ProjectionInfo source, ProjectionInfo target)
		{
			_items = items;
			this.Source = source;
			this.Target = target;
		}

		public ProjectionInfo Target { get; set; }

		public ProjectionInfo Source { get; set; }

		public virtual ObjectIdCollection ObjectsToConvert { get => _items; }

		public virtual void Convert()
		{
			// A null set means there is nothing to do, and no transaction is started.
			if (ObjectsToConvert == null)
                return;

			var doc = Application.DocumentManager.MdiActiveDocument;
			var db = doc.Database;
			// _tr is shared with every overload below, so transform may only run inside this
			// block, while the transaction is open.
			var tr = _tr =  db.TransactionManager.StartTransaction();

			using (tr)
			{
                transform(ObjectsToConvert);
                _tr.Commit();
			}
		}

		private void transform(ObjectIdCollection ids)
		{
            try
            {
                    for (int i = 0; i < ids.Count; i++)
					{
						var id = ids[i];

                        // Every object is opened for write, including types that no overload
                        // handles.
                        DBObject dbobj = _tr.GetObject(id, OpenMode.ForWrite);

						if (dbobj is DBPoint)
                            transform( dbobj as DBPoint);
						else if (dbobj is Line)
                            transform( dbobj as Line); 
						else if (dbobj is Polyline)
							transform(dbobj as Polyline);
						else if (dbobj is Polyline3d)
						    transform(dbobj as Polyline3d);
						else if (dbobj is Circle)
                            transform( dbobj as Circle);
						else if (dbobj is DBText)
							transform(dbobj as DBText);
						else if (dbobj is MText)
							transform(dbobj as MText);
						else if (dbobj is BlockReference)
							transform(dbobj as BlockReference);
						else if (dbobj is Spline)
							transform(dbobj as Spline);
						else if (dbobj is Polyline2d)
							transform(dbobj as Polyline2d);
						else if (dbobj is Mline)
							transform(dbobj as Mline);
						else
						{
							// The object is left untouched, and the loop moves on to the next id.
							ZWPrinter.Print("Not implemented yet for " + dbobj.GetType().ToString());
						}
					}
            }
			catch (Exception ex)
			{
				ZWPrinter.Print(ex.Message);
				throw ex;
			}
		}

		private void transform(DBPoint px)
		{
			px.Position = transform(px.Position);

		}

		private void transform(Line lx)
		{
			lx.StartPoint = transform(lx.StartPoint);
			lx.EndPoint = transform(lx.EndPoint);
		}

		private void transform(Polyline pl)
		{
			for (int i = 0; i < pl.NumberOfVertices; i++)
			{

				Point3d point = transform(pl.GetPoint3dAt(i));
				// Only X and Y are written back, because SetPointAt takes a Point2d. The converted
				// Z is dropped.
				pl.SetPointAt(i, new Point2d(point.X, point.Y));
			}
		}

		private void transform(Polyline3d pl)
		{

			// Enumerating a Polyline3d yields vertex ids. Each vertex must be opened for write
			// through the same transaction before it can be moved.
			var  vertices = pl.Cast<ObjectId>().ToArray();
			for (int i = 0; i < vertices.Length; i++)
			{
				var plv = _tr.GetObject(vertices[i], OpenMode.ForWrite) as PolylineVertex3d;

				Point3d pt = transform(plv.Position);
				plv.Position = pt;
			}
		}

		private void transform(Circle cx)
		{
			cx.Center = transform(cx.Center);
		}

		private void transform(DBText txt)
		{
			// Both anchor points are converted so that text stays consistent whichever one its
			// alignment uses.
			txt.AlignmentPoint = transform(txt.AlignmentPoint);
			txt.Position = transform(txt.Position);
		}

		private void transform(MText txt)
		{
			txt.Location = transform(txt.Location);
		}

		private void transform(BlockReference block)
		{
			var point = block.Position;
			var newpoint = transform(point);
			// Only the insertion point is reprojected, and the block is then shifted by the
			// difference, so its rotation and scale are kept. For example, (100,200) mapped to
			// (110,195) gives a displacement of (10,-5).
			var translation = (newpoint - point);

			var displacement = Matrix3d.Displacement(translation);
			block.TransformBy(displacement);
		}

		private void transform(Spline spline)
		{

			for (int i = 0; i < spline.NumFitPoints; i++)
			{
				var point = transform(spline.GetFitPointAt(i));
				spline.SetFitPointAt(i, point);
			}
			// When fit points exist, only they are moved. Control points are reprojected only for
			// splines with no fit points.
			if (spline.NumFitPoints > 0)
				return;
			for (int i = 0; i < spline.NumControlPoints; i++)
			{
				var point = transform(spline.GetControlPointAt(i));
				spline.SetControlPointAt(i, point);
			}
		}

		private Point3d transform(Point3d px)
		{
			return ZWPointConverter.Convert(px, Source, Target);
		}

		private void transform(Polyline2d pl)
		{
			// As with Polyline3d, the vertices are separate objects that must be opened through
			// _tr.
			var vertices = pl.Cast<ObjectId >().ToArray() ;
			for (int i = 0; i < vertices.Length; i++)
			{
				var plv = _tr.GetObject(vertices[i], OpenMode.ForWrite) as Vertex2d;

				Point3d pt = transform(plv.Position);
				plv.Position = pt;
			}
		}

		private void transform(Mline ml)
		{
			for (int i = 0; i < ml.NumberOfVertices; i++)
			{
				var pt = transform(ml.VertexAt(i));
				// Each vertex is moved to its converted position in place.
				ml.MoveVertexAt(i, pt);
			}
		}
	}
}

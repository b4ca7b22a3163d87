/*
 * Draws each gml:Curve found below a node as lightweight polylines. For every child of every
 * segment, the inner text is read as a flat list of numbers, paired into 2D coordinates, and
 * turned into one polyline that is appended to the drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using ZWLibrary;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using System.Globalization;

using GeoAPI.Geometries;
using NetTopologySuite.IO.GML2;
using NetTopologySuite.Geometries;
using GML;

namespace TORSATOR
{
	class GML_Curve : GML_Drawer
	{
		internal GML_Curve(XmlNode node,bool inverted ,Transaction tr): base(node,inverted,tr)
		{
		}

		internal static string xPath
		{
			// The descendant axis matches curves at any depth below the node, not only direct
			// children.
			get => "descendant::gml:Curve";
		}

		protected override string XPath()
		{
			return xPath;
		}

		protected override void Draw(XmlNode gmlCurve)
		{
			var segments = gmlCurve.ChildNodes; //segments
			foreach (XmlNode segment in segments)
			{

				var linestrings = segment.ChildNodes;
				foreach (XmlNode linestring in linestrings)
				{
					var coordinates = ReadCoordinates(linestring.InnerText);

					ILineString line = new LineString(coordinates.ToArray());
					Draw(line);
				}
			}
		}

		protected System.Collections.Generic.List<Coordinate> ReadCoordinates(string coords_str)
		{
			// Spaces, tabs, line breaks and commas all separate values, so "1,2 3,4" and "1 2 3 4"
			// both give (1,2) and (3,4).
			var coords_str_array = coords_str.Split(" \t\r\n,".ToArray(), StringSplitOptions.RemoveEmptyEntries);

			var e = coords_str_array.GetEnumerator();

			List<Coordinate> coordinates = new List<Coordinate>();
			var culture = CultureInfo.InvariantCulture.NumberFormat;
			while (e.MoveNext())
			{
				try
				{
					string x = e.Current.ToString();
					var xd = double.Parse(x, culture);
					// The result of this second MoveNext is not checked. With an odd count of
					// values, the lone last value produces no coordinate, because the exception is
					// swallowed below.
					e.MoveNext();
					string y = e.Current.ToString();
					var yd = double.Parse(y, culture);
					Coordinate p = new Coordinate(xd , yd );
					coordinates.Add(p);
				}
				catch (Exception)
				{
				}
			}

			return coordinates;
		}

		private void Draw(ILineString line)
		{

			Polyline polyline = new Polyline();

			Array.ForEach(line.Coordinates, n => {
				// With _drawInverted set, the two ordinates are swapped, so (10,20) is drawn at
				// X=20, Y=10.
				var x = _drawInverted ? n.Y : n.X;
				var y = _drawInverted ? n.X : n.Y;
				polyline.AddVertexAt(polyline.NumberOfVertices, new Point2d( x , y), 0, 0, 0);
				});
				
			// _entity is replaced for each linestring. Add then appends it to the current space
			// and records its id in Drawn.
			_entity = polyline;
			Add();
		}
	}
}

/*
 * Writes the features read from Items to a GML file at Path, using transaction tr. Items, tr and
 * Path must all be set before Evaluate is called. A null feature node leaves the file unwritten.
 */
using System.IO;
using ZWLibrary;
using GML;

using GML.GML2.Extended;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Windows;

namespace TORSATOR
{
	public class GML_Exporter
	{
		public string Path { get; set; }

		public ObjectIdCollection Items;
		public Transaction tr;

		public void Evaluate()
		{
			GML_FeatureCollection_Reader reader = new GML_FeatureCollection_Reader(Items,tr);
            GMLWriter writer = new GMLWriter();
			var features = reader.AsXMLNode();

            if (features == null)
                return;

			writer.Features = features;
			writer.Save(Path);
		}

		public bool AllItemsAreValid()
		{

			GML_FeatureCollection_Reader reader = new GML_FeatureCollection_Reader(Items,tr);
			return reader.AllItemsAreValid();
		}

		
	}
}

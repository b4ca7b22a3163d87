/*
 * Base for turning GML geometry nodes into drawing entities. Draw selects the nodes that match the
 * subclass's XPath under node and draws each through the abstract Draw(XmlNode), which sets
 * _entity and calls Add. finalize then groups the results and saves the source XML with them. All
 * database access uses the transaction passed in, and the current space is opened once and cached.
 */
using System;
using System.Linq;
using System.Xml;



using GeoAPI.Geometries;
using NetTopologySuite.IO.GML2;

using GML.GML2.Extended;
using GML;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR
{
    public abstract class GML_Drawer
	{		
		protected XmlNode node;

		protected abstract string XPath();

		protected ObjectId _group;
		protected Entity _entity;
		protected bool _drawInverted;
		protected Transaction _tr;
		private BlockTableRecord _space;

		internal bool _disableGroup = false;

		abstract protected void Draw(XmlNode data);

		internal virtual ObjectIdCollection Drawn { get; set; } = new ObjectIdCollection();

		internal GML_Drawer(XmlNode node, bool drawInverted,Transaction tr)
		{
			this.node = node;
			this._tr = tr;
			this._drawInverted = drawInverted;
		}

		internal virtual void Draw()
		{
			var nodes = node.SelectNodes(XPath(), NameSpaceManager);
			var allNodes = node.SelectNodes("*", NameSpaceManager);
			// With no matches, finalize is skipped, so no group is made and no data is saved.
			if (nodes.Count == 0)
				return;
			foreach (XmlNode nodex in nodes)
			{
				Draw(nodex);
			}
			finalize();

			return;
		}

		internal virtual void finalize()
		{
			// Grouping runs first so that DataLocation can prefer the new group over a single
			// entity.
			joinAsGroup();
			var data = dataStore;
			if (data == null)
				return;
			data.Save(node);
		}

		protected virtual ObjectId DataLocation
		{
			get
			{
				// Precedence is the group if one exists, then Null if nothing was drawn, then the
				// last entity, then the first id. For example, three drawn lines that were grouped
				// resolve to the group.
				if (_group.IsValid)
					return _group;
				else if (Drawn.Count == 0)
					return ObjectId.Null;
				else if (_entity != null)
					return _entity.ObjectId;
				else
					return Drawn[0];
			}
		}

		public GMLDataStore dataStore { get
			{
				if (DataLocation .IsNull)
					return null;
				// The target is opened for write because Save appends an XRecord to it.
				DBObject store = _tr.GetObject(DataLocation, OpenMode.ForWrite);
				return new GMLXRecordDataStore(store,_tr);
			} }

		private BlockTableRecord space {
			get {
				if ( _space ==null)
                {
					var db = HostApplicationServices.WorkingDatabase;
					_space = 
                        _tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite)
                            as BlockTableRecord;
                }
				return _space;
			}
			 }

		internal virtual void Add()
		{

			// Each subclass must set _entity before calling Add.
			if (_entity == null)
				throw new NotInitializedYetException();
			_entity.SetDatabaseDefaults();

			space.AppendEntity(_entity);
			_tr.AddNewlyCreatedDBObject(_entity, true);

			Drawn.Add(_entity.ObjectId);
		}
		
		internal XmlNamespaceManager NameSpaceManager => XML_NamespacesReader.NameSpaces(node);


		protected IGeometry Geometry(XmlNode gmlNode)
		{
			var reader = new NetTopologySuite.IO.GML2.GMLReader();
			return reader.Read(gmlNode.OuterXml);
		}

		protected virtual void joinAsGroup()
		{
			// A single entity or none is left ungrouped, and its data goes on the entity itself.
			if (Drawn.Count <= 1)
				return;
			if (_disableGroup)
				return;

			// _group is passed by ref to receive the new group's id, which DataLocation then uses.
			GroupCreator.Join(Drawn,_tr, ref _group);
        }
	}
}

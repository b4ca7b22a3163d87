/*
 * Turns a set of drawing entities into one GML feature collection document. AsXMLNode asks
 * GML_Feature_Reader for each entity's feature text and passes every non-empty result to a new
 * document builder. An entity that belongs to a group is resolved to that group, and all of the
 * group's members are then marked as done, so the group is exported once. AllItemsAreValid lets a
 * caller check beforehand that every entity reads as GML. Both use the transaction given to the
 * constructor, which must stay open while they run.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR
{
    using System.Xml;
    using global::GML;
    using System;
    using System.Linq;
    using ZWLibrary;

    public class GML_FeatureCollection_Reader
    {
        protected ObjectIdCollection _ids = new ObjectIdCollection();
        /// <summary>
        /// Ids already exported, either directly or as members of an exported group; entries stay
        /// for the life of the reader.
        /// </summary>
        private ObjectIdCollection _checked = new ObjectIdCollection();
        protected Transaction _tr;

        public GML_FeatureCollection_Reader( ObjectIdCollection ids, Transaction tr  )
        {
            _ids.Add( ids );
            _tr = tr;
        }

        protected virtual GMLDocBuilder Builder
        {
            get { return new GML_DocZWBuilder( _tr ); }
        }

        public XmlNode AsXMLNode()
        {
            if( _ids == null || _ids.Count == 0 )
                return null;
            try
            {
                GMLDocBuilder builder = Builder;
                foreach( ObjectId id in _ids )
                {
                    var xml = asXML( id ); 
                    if( string.IsNullOrEmpty( xml ))
                        continue;
                    builder.AddFeature( xml );
                }
                return builder.AsDocument();
            }
            catch( Exception e )
            {
                // Any failure ends the whole export, including an entity that sits in more than
                // one group; the message is printed and null is returned.
                ZWLibrary.ZWPrinter.Print( e.Message );
            }
            return null;
        }

        internal bool AllItemsAreValid()
        {
            if( _ids == null || _ids.Count == 0 )
                return false;
            foreach( ObjectId id in _ids )
            {
                var reader = new GML_Feature_Reader( id, _tr );
                if( !reader.IsGml() )
                    return false;
            }
            return true;
        }
        private string asXML( ObjectId id )
        {
            // An empty string tells AsXMLNode to skip this id.
            if( _checked.Contains( id ) )
                return "";
            var reader = new GML_Feature_Reader( id, _tr );
            var result = reader.AsText();
            Group polygon_group = _tr.GetObject( reader.id, OpenMode.ForRead ) as Group;
            if( polygon_group != null )
            {
                ObjectId[] grouped_ids = polygon_group.GetAllEntityIds();
                _checked.Add( grouped_ids );
            }
            else
            {
                _checked.Add( id );
            }
            return result;
        }
    }

    class GML_Feature_Reader : GML_Entity_Reader
    {
        public GML_Feature_Reader( ObjectId objectId, Transaction tr ) : base( objectId, tr )
        {
        }

        /// <summary>
        /// Resolves an entity to the one group that contains it, or to the entity itself when it is
        /// in no group; membership in two or more groups counts as ambiguous and throws.
        /// </summary>
        public override ObjectId id
        {
            get
            {
                var groups = GroupReader.GetGroups( base.id, _tr );
                if( groups.Count == 0 )
                    return base.id;
                if( groups.Count == 1)
                    return groups[0];
                throw new Exception( ErrorStatus.AmbiguousInput.ToString() );
            }
        }
    }
}

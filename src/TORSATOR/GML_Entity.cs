/*
 * Holds either a feature's XML or the ids drawn for it. IsInitialized is true only when at least
 * one id exists and every id is valid.
 */
using System.Xml;
using ZwSoft.ZwCAD.DatabaseServices;


namespace TORSATOR
{
    class GML_Entity
    {
        internal ObjectIdCollection Drawn = new ObjectIdCollection();
        
        internal GML_Entity(XmlNode node)
        {
            asXML = node;
        }

        /// <summary>
        /// When built from an id, asXML stays null.
        /// </summary>
        internal GML_Entity(ObjectId item)
        {

            Drawn.Add(item);
        }

        internal XmlNode asXML { get; }

        internal bool IsInitialized()
        {
            if (Drawn.Count == 0)
                return false;

            foreach (ObjectId item in Drawn)
            {

                if (!item.IsValid)
                    return false;
            }
            return true;
        }


    }
}

/*
 * Filters a set of object ids down to those the entity factory turns into a shape entity, keeping
 * input order; null input gives null, and empty input gives an empty collection.
 */
using TORSATOR.SHP.Drawers.Components;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.SHP
{
	public class Shp_Selector : IFilterable
	{
		private ObjectIdCollection _all;
		private Transaction _tr;
		public Shp_Selector(ObjectIdCollection items, Transaction tr)
		{
			_all = items;
			_tr = tr;
		}
		public ObjectIdCollection Filter()
		{
			if (_all == null)
				return null;
			ObjectIdCollection res = new ObjectIdCollection();
			foreach (ObjectId id in _all)
			{
				ShpEntity shpEnt = ShpEntityFactory.Create(id, _tr);
				if (shpEnt != null)
					res.Add(id);
			}
			return res;
		}
	}
}

/*
 * Gives the 0010_131_1 feature its own drawer type with all bridge drawing behaviour inherited
 * unchanged. Its constructor adds no state and no steps.
 */
using DotSpatial.Data;

using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

using TORSATOR.SHP.Drawers.Components;

using ZWLibrary;
using ZWLibrary.Decorators;
using ZWLibrary.services;

using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Schema;

using ZwTransaction = ZwSoft.ZwCAD.DatabaseServices.Transaction;
using ws = System.Windows;
using System.Data;

namespace TORSATOR.SHP.Drawers.BDOT10k {
	class SHP_BDOT10k_0010_131_1_drawer : SHP_BDOT10k_bridge_drawer{
		/// <summary>
		/// Every argument goes unchanged to the bridge drawer, so the part, the attribute table and
		/// the definition block are used exactly as the base uses them.
		/// </summary>
		public SHP_BDOT10k_0010_131_1_drawer(
		PartRange part, Shape shape,
		DataTable dataTable,BlockTableRecord def,
		ref BlockTableRecord space, ref Transaction tr) : base(part,
			shape, dataTable, def,
			ref space, ref tr) {


		}


	}
}

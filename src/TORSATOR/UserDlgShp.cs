/*
 * Connects the generic GIS table editor dialog to the Shp table helpers. Each edit override first
 * applies the change through ShpTableCreator, ShpTableColumnModificator, ShpTableRenamer or
 * ShpTableEraser. Only when that returns ErrorStatus.OK does it call the base method to update the
 * dialog. Labels and default names come from the text provider given to the constructor.
 */
using System;
using System.Windows.Forms;
using ZWLibrary;
using System.Collections.Generic;
using System.Data;
using GIS;
using ZW_Maps;

using Region = ZwSoft.ZwCAD.DatabaseServices.Region;
using OpenFileDialog = ZwSoft.ZwCAD.Windows.OpenFileDialog;

namespace TORSATOR
{
	public class ZwShp_TableCreator_dlg : Gis_TableCreator_dlg
	{
		public ZwShp_TableCreator_dlg(Library.ITextProvider texts) : base(texts) { }


		protected override void initlabels ()
		{
			Text = _texts.get("IDS_TableCreatorDlg_Label");
			setControlLabel("table_label",	_texts.get("IDS_TableCreatorDlg_SelectTable_Label"));

			setControlLabel("_cancel",		_texts.get("IDS_TableCreatorDlg_Close_Button"));
			// Maps each of the five column types the dialog offers to its localized display name.
			var types = new Dictionary<Type,string>()
				{
					{typeof(string),	_texts.get("IDS_Table_DataType_String")},
					{typeof(int),		_texts.get("IDS_Table_DataType_Integer")},
					{typeof(double),	_texts.get("IDS_Table_DataType_Double")},
					{typeof(DateTime),	_texts.get("IDS_Table_DataType_DateTime")},
					{typeof(bool),		_texts.get("IDS_Table_DataType_Boolean")},
				};

			SetDataTypeLabels (types);
		}


#region -- from stem --
		protected override string newTablename ()
		{
			return _texts.get("IDS_Table_NewTable_Name");
		}


		protected override string addTableLabel ()
		{
			return _texts.get("IDS_TableCreatorDlg_NewTable_Name");
		}


		protected override string newDataColumnName ()
		{
			return _texts.get("IDS_Table_NewColumn_Name");
		}


		protected override void CreateTable ()
		{
			var status = ShpTableCreator.Create (newTable);
			if (status != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
			{
				// Only this override reports a failed status; the other edit overrides return
				// silently on failure.
				ZWPrinter.Print (status);
				return;
			}

			AddTable (newTable);
		}


		protected override void AddField (int index)
		{
			DataTable table = SelectedTable;
			// The column comes from newDataColumn(), and index reaches the base only after the
			// helper succeeds.
			var status = ShpTableCreator.AddField (table, newDataColumn());
			if (status != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
				return;

			base.AddField (index);
		}


		protected override void RenameField (string field, string formattedValue)
		{
			DataTable table = SelectedTable;
			// Works on the currently selected table, with the field named by its current name.
			var status = ShpTableCreator.RenameField (table, field, formattedValue);
			if (status != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
				return;

			base.RenameField (field, formattedValue);
		}


		protected override void RetypeField (string field, Type dtype)
		{
			DataTable table = SelectedTable;
			// The column is looked up by name in the selected table before it is retyped.
			var status = ShpTableColumnModificator.Retype (table, table.Columns[field], dtype);
			if (status != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
				return;

			base.RetypeField (field, dtype);
		}


		protected override void RedefineFieldDefault (string field, object value)
		{
			DataTable table = SelectedTable;
			var status = ShpTableColumnModificator.ReSetDefault (table, table.Columns[field], value);
			if (status != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
				return;

			base.RedefineFieldDefault (field, value);
		}


		protected override bool RenameTable (DataTable table, string newName)
		{
			// Renames by table name. A false return tells the caller the rename failed, and the
			// base rename runs only on success.
			var status = ShpTableRenamer.Run (table.TableName, newName);
			if (status != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
				return false;

			base.RenameTable (table, newName);
			return true;
		}


		protected override void Print (string msg)
		{
			ZWLibrary.ZWPrinter.Print (msg);
		}


		protected override string eraseTablePrompt ()
		{
			return _texts.get("IDS_EraseTableConfirm_prompt");
		}


		protected override string eraseTableHeader ()
		{
			return _texts.get("IDS_EraseTableConfirm_header");
		}


		protected override string tableHasSychColumnError ()
		{
			return _texts.get("IDS_TableAlreadyHasSuchColumn_Error");
		}


		protected override void RemoveTable (DataTable table)
		{
			// The base removes the table from the dialog only after the eraser succeeds.
			var status = ShpTableEraser.Run (table);
			if (status != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
				return;
			
			base.RemoveTable (table);
		}
#endregion
	}
}

/*
 * Sets the table selector dialog's title and three control labels from TorsaTor_Text, finding each
 * control by its name in Controls.
 */
using GIS;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR
{
	public class ZwShp_Table_Selector_dlg : Gis_Table_Selector_dlg
	{
		protected override void initLabels () 
		{
			Text = TorsaTor_Text.Get("IDS_SelectTable_dlg_Header");
			Controls["table_label"].Text	= TorsaTor_Text.Get("IDS_TableSelectorDlg_SelectTable_Label");
			Controls["cancel_btn"].Text		= TorsaTor_Text.Get("IDS_TableSelectorDlg_Cancel_Button");
			Controls["OK_button"].Text		= TorsaTor_Text.Get("IDS_TableSelectorDlg_OK_Button");
		}
	}
}

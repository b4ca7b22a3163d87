/*
 * Shows the ZWCAD color dialog and keeps the chosen color, which can be read as a ZWCAD color or
 * as a System.Drawing color.
 */
using System.Windows.Forms;
using GIS;
using ZWLibrary;


namespace TORSATOR
{
	internal class ZWColorSelector : ColorSelector
	{
		public  System.Drawing.Color Color()    {return _color.ColorValue;}
		public  ZwSoft.ZwCAD.Colors.Color ZWColor()  {return _color;}

		private ZwSoft.ZwCAD.Colors.Color _color;

		public DialogResult Select()
		{
			ZwSoft.ZwCAD.Windows.ColorDialog colors = new ZwSoft.ZwCAD.Windows.ColorDialog ();
			DialogResult res = colors.ShowDialog();

			// Non-OK results keep the previous color, and _color is null until the first OK.
			if (res != DialogResult.OK)
				return res;

			_color = colors.Color;

			return res;
		}
	}
}

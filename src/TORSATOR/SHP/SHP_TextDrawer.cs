/*
 * Draws a text part as multiline text with the given content at the part's first usable vertex,
 * optionally in a given text style.
 */
using DotSpatial.Data;
using TORSATOR.SHP.Drawers;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.SHP
{
	internal class SHP_TextDrawer : SHP_PositionDrawer
	{
		private string Content;
		private ObjectId Style;
		public SHP_TextDrawer(PartRange part, string content, ObjectId style, ref BlockTableRecord space, ref Transaction tr)
			: base(part, ref space, ref tr)
		{
			Content = content;
			Style = style;
		}

		public override void Draw()
		{
			MText text = new MText();
			text.SetDatabaseDefaults();
			text.Contents = Content;
			if (Style.IsValid) text.TextStyleId = Style;
			text.Location = Position;
			// Height comes from the style's size only when the id is valid and opens as a text
			// style; otherwise the database default height stays.
			TextStyleTableRecord st = Style.IsValid ? tr.GetObject(Style, OpenMode.ForRead) as TextStyleTableRecord : null;
			if (st != null)
				text.TextHeight = st.TextSize;
			Drawn = text;
			Add(text);
		}
	}
}

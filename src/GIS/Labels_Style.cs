using static GIS.Linear_Label_options;

namespace GIS
{
    // How the labeling controls' lists map onto Label_options values
    public static class Labels_Style
    {
        // the position list shows: middle, start, end
        public static readonly LinearLabelPosition[] Positions = { LinearLabelPosition.Middle, LinearLabelPosition.Left, LinearLabelPosition.Right };

        public static int PositionIndex(LinearLabelPosition position)
        {
            if (position == LinearLabelPosition.Middle) return 0;
            if (position == LinearLabelPosition.Left) return 1;
            return 2;
        }

        // the attachment list shows TopLeft .. BottomRight, AttachmentPoint values 1 .. 9
        public static int AttachmentIndex(int attachment) { return attachment - 1; }
        public static int AttachmentOf(int index) { return index + 1; }
    }
}

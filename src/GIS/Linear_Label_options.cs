namespace GIS
{
    public class Linear_Label_options
    {
        // Middle: at the middle of the line, Left: at its start, the others at its end
        public enum LinearLabelPosition { Middle, Left, Right, Source, CenterLine }

        public bool LabelParalell { get; set; } = true;
        public bool Multilabeling { get; set; }
        public int MultilabelingDistance { get; set; } = 100;
        public LinearLabelPosition Position { get; set; } = LinearLabelPosition.Middle;
    }
}

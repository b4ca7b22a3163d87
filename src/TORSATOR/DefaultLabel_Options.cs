/*
 * Default label settings: linear labels run parallel to their line, repeat at a spacing of 100 and
 * take the source position, while general labels use the active text style, height 0.0025,
 * middle-centre attachment, a wipeout and joining into MText.
 */
using GIS;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR
{
    public class DefaultLinear_Label_options:Linear_Label_options
    {
        public DefaultLinear_Label_options()
        {
            LabelParalell= true;
            Multilabeling = true;
            MultilabelingDistance = 100;
            Position = LinearLabelPosition.Source;
        }
    }

    public class Default_options:Label_options
    {
        public Default_options()
        {
            StyleName = TextStyles.Active;
            TextHeight = 0.0025;
            Attachment = (int)AttachmentPoint.MiddleCenter;
            Wipeout = true;
            Linear = new DefaultLinear_Label_options();
            JoinAsMText = true; //Zmiana domyślnych właściwości etykiet tekstowych
        }
    }
}

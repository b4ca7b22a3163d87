/*
 * Hatches a closed boundary entity with an associative predefined pattern, then copies the
 * boundary's layer and applies the scale, transparency and color from the hatch options.
 */
using GIS;
using ZWLibrary;
using ZwSoft.ZwCAD.Colors;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR
{
    public class SHP_Importer_FillDecorator : TorsaTorDecorator
    {
        private Hatch_Options options;
        public SHP_Importer_FillDecorator(Hatch_Options hatching) { options = hatching; }
        public override ErrorStatus Evaluate(ObjectId id)
        {
            Hatch hatch = new Hatch();
            try
            {
                hatch.SetDatabaseDefaults();
                hatch.SetHatchPattern(HatchPatternType.PreDefined, options.Pattern);
                hatch.Associative = true;
                // The hatch is added to the drawing before its loop is appended, because an
                // associative loop links to the boundary's object id.
                ZWDrawer.Add(hatch, Tr);
                ObjectIdCollection boundaryIds = new ObjectIdCollection();
                boundaryIds.Add(id);
                hatch.AppendLoop(HatchLoopTypes.Outermost, boundaryIds);
                hatch.EvaluateHatch(true);
                var curve = Tr.GetObject(id, OpenMode.ForRead) as Entity;
                hatch.Layer = curve.Layer;
                hatch.PatternScale = options.Scale;
                hatch.Transparency = TransparentFactor(options.Transparency);
                hatch.Color = ZwSoft.ZwCAD.Colors.Color.FromColor(options.color);
            }
            catch (System.Exception ex)
            {
                ZWPrinter.Print(ex );
                // A hatch that was already added is erased, so a failed fill leaves nothing
                // behind.
                if (!hatch.ObjectId.IsNull) hatch.Erase();
                return ErrorStatus.InvalidInput;
            }

            return ErrorStatus.OK;
        }

        private Transparency TransparentFactor(int percentage)
        {
            // Turns a 0-100 percentage into an alpha byte: 25 gives 6375/100 = 63, then 255 - 63 =
            // 192. A value of 0 gives 255 and 100 gives 0.
            byte alpha = (byte)((percentage * 255) / 100);
            byte numVal = (byte)((255 - alpha));
            return new Transparency(numVal);

        }
    }
}

/*
 * Extension methods that copy display properties from a template entity: layer, color, linetype,
 * linetype scale, lineweight and transparency for any entity, plus constant width for polylines
 * and pattern scale, angle and pattern for hatches.
 */
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary.Decorators
{
    // Gives an entity the look of a template entity.
    public static class PropertiesClone
    {
        /// <summary>
        /// When either entity is null, nothing is copied; the target must be open for write.
        /// </summary>
        public static void Format(this Entity target, Entity source)
        {
            if (target == null || source == null) return;
            target.Layer = source.Layer;
            target.Color = source.Color;
            target.Linetype = source.Linetype;
            target.LinetypeScale = source.LinetypeScale;
            target.LineWeight = source.LineWeight;
            target.Transparency = source.Transparency;
        }

        public static void Format(this Polyline target, Polyline source)
        {
            // The cast makes this call the Entity overload; without it, the call would resolve to
            // this method again.
            Format((Entity)target, source);
            if (target == null || source == null) return;
            target.ConstantWidth = source.ConstantWidth;
        }

        public static void Format(this Hatch target, Hatch source)
        {
            Format((Entity)target, source);
            if (target == null || source == null) return;
            target.PatternScale = source.PatternScale;
            target.PatternAngle = source.PatternAngle;
            // The pattern type and name are copied together through one call.
            target.SetHatchPattern(source.PatternType, source.PatternName);
        }
    }
}

/*
 * Chooses the drawer for one point part. A plain point drawer is used when there is no symbol
 * folder, no code column or no block definition for the code. When TextsFactory is assigned it is
 * asked first, and any non-null drawer it returns takes precedence over the block symbol.
 * Otherwise the point is inserted as a reference to the block definition by its ObjectId.
 */
using DotSpatial.Data;
using Library;
using TORSATOR.SHP.Import;
using ZwSoft.ZwCAD.DatabaseServices;
using TORSATOR.SHP;

namespace TORSATOR.SHP.Drawers
{
    class SHP_PointsFactory : DrawersFactory
    {
        /// <summary>
        /// Optional. While it is null, the text check is skipped.
        /// </summary>
        public DrawersFactory TextsFactory;

        public SHP_PointsFactory(string symbolsPath, Configs config, System.Data.DataTable dt, string column, ref BlockTableRecord space, Transaction tr, SHP_ImportLog log)
            : base(symbolsPath, config, dt, column, ref space, tr, log)
        {
        }

        public override SHP_Drawer CreateDrawer(PartRange part, Shape shape)
        {
            this.shape = shape;
            if (string.IsNullOrEmpty(SymbolsPath))
                return new SHP_PointDrawer(part, ref Space, ref tr);
            if (string.IsNullOrEmpty(Column))
                return new SHP_PointDrawer(part, ref Space, ref tr);
            if (TextsFactory != null)
            {
                var textsDrawer = TextsFactory.CreateDrawer(part, shape);
                if (textsDrawer != null)
                    return textsDrawer;
            }
            BlockTableRecord definition = this.definition;
            if (definition == null)
                return new SHP_PointDrawer(part, ref Space, ref tr);
            return new SHP_PointAsBlockDrawer(part, definition.ObjectId, ref Space, ref tr);
        }
    }
}

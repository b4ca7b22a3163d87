/*
 * Chooses the drawer for one polygon part or a whole polygon shape, using per-code entries in the
 * symbol configuration. The part overload draws a plain polygon whenever there is no symbol
 * folder, no code column or no hatch block. Otherwise it hands off to the points factory, to a
 * raster-clipped drawer, to a lock drawer or to an area drawer. The shape overload chooses between
 * clipped raster, clipped block and plain areal shape drawers from the FillByClip and Raster
 * settings. Both overloads store the incoming shape on the factory before reading Kod or
 * definition.
 */
using System.IO;
using DotSpatial.Data;
using Library;
using TORSATOR.SHP.Drawers.BDOT10k;
using TORSATOR.SHP.Drawers.Components;
using TORSATOR.SHP.Import;
using ZwSoft.ZwCAD.DatabaseServices;
using TORSATOR.SHP;

namespace TORSATOR.SHP.Drawers
{
    class SHP_ArealFactory : DrawersFactory
    {
        /// <summary>
        /// Receives parts whose code has IsSymbol set. It is assigned from outside and dereferenced
        /// without a null check, so it must be set before such a code is drawn.
        /// </summary>
        public DrawersFactory _pointsFactory;

        public SHP_ArealFactory(string symbolsPath, Configs configs, System.Data.DataTable dt, string column, ref BlockTableRecord space, Transaction tr, SHP_ImportLog log)    : base(symbolsPath, configs, dt, column, ref space, tr, log)
        {}

        /// <summary>
        /// The tests run in a fixed order: IsSymbol, then Raster, then the hatch lookup. A code
        /// that has both IsSymbol and a Raster entry therefore goes to the points factory and never
        /// loads a hatch.
        /// </summary>
        public override SHP_Drawer CreateDrawer(PartRange part, Shape shape)
        {
            this.shape = shape;
            if (string.IsNullOrEmpty(SymbolsPath))
                return new SHP_PolygonDrawer(part, ref Space, ref tr);
            if (string.IsNullOrEmpty(Column))
                return new SHP_PolygonDrawer(part, ref Space, ref tr);
            string key = Kod;
            if (isSymbol(key))
                return _pointsFactory.CreateDrawer(part, shape);
            if (isFillByRaster(key))
                return new SHP_ClippedRasterPartDrawer(part, _configs.Get(Kod), rasterName(key), ref Space, ref tr);
            // The base factory's block definition serves as the hatch. When it is null the code
            // has no usable block, and the plain outline is drawn instead.
            BlockTableRecord hatch = definition;
            if (hatch == null)
                return new SHP_PolygonDrawer(part, ref Space, ref tr);
            if (isLock(key))
                return new SHP_LockDrawer(part, hatch, ref Space, ref tr);
            return new SHP_DrawerArea(part, hatch, ref Space, ref tr);
        }

        /// <summary>
        /// Unlike the part overload, this one does not check SymbolsPath or Column. With FillByClip
        /// and a non-empty Raster entry, an empty search result (no matching file under
        /// SymbolsPath) selects the proxy drawer, and a found file selects the multi-raster drawer.
        /// FillByClip without Raster uses the block definition.
        /// </summary>
        public override SHP_Drawer CreateDrawer(Shape shape)
        {
            this.shape = shape;
            if (isByClip(Kod))
                if (isFillByRaster(Kod))
                {
                    string rasterPath = rasterName(Kod);
                    if (string.IsNullOrEmpty(rasterPath))
                        return new SHP_ProxyAreal_ShapeDrawer(shape, rasterPath, _configs.Get(Kod), ref Space, ref tr);
                    return new SHP_ClippedMultiRasterShapeDrawer(shape, rasterPath, _configs.Get(Kod), ref Space, ref tr);
                }
                else
                {
                    BlockTableRecord solidLine = definition;
                    return new SHP_ClippedMultiBlockShapeDrawer(shape, solidLine, _configs.Get(Kod), ref Space, ref tr);
                }
            return new SHP_ArealShapeDrawer(shape, _configs.Get(Kod), definition, ref Space, ref tr);
        }

        /// <summary>
        /// True only when the code's Raster entry is non-empty. The disk is not checked.
        /// </summary>
        private bool isFillByRaster(string symbol)
        {
            return !string.IsNullOrEmpty(_configs.AsString(symbol, "Raster"));
        }

        /// <summary>
        /// Treats the Raster entry as a file name or wildcard and searches for it in every folder
        /// under SymbolsPath. Returns the first path that Directory.GetFiles yields, or an empty
        /// string when the entry is empty or nothing matches.
        /// </summary>
        private string rasterName(string symbol)
        {
            string rn = _configs.AsString(symbol, "Raster");
            if (string.IsNullOrEmpty(rn))
                return "";
            string[] files = Directory.GetFiles(SymbolsPath, rn, SearchOption.AllDirectories);
            if (files == null)
                return "";
            if (files.Length == 0)
                return "";
            return files[0];
        }

        /// <summary>
        /// Each flag helper passes one fixed key to Configs.IsSet for the given code.
        /// </summary>
        private bool isByClip(string symbol)
        {
            return _configs.IsSet(symbol, "FillByClip");
        }

        private bool isLock(string symbol )
        {
            return _configs.IsSet(symbol, "IsLock");
        }

        private bool isSymbol(string symbol)
        {
            return _configs.IsSet(symbol, "IsSymbol");            
        }
    }
}

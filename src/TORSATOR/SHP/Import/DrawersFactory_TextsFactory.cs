/*
 * Creates text label drawers whose text style is chosen from each shape's population value. A
 * format block, named by the config entry for the format column, is read once; each MText in it
 * contributes its text style, and the second word of that style's name gives the lowest population
 * the style applies to. Each shape gets the style with the highest threshold still below its
 * population, and its label text is the shape's value in the format column.
 */
using DotSpatial.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary = ZWLibrary;
using DrawersFactories = TORSATOR.SHP.Drawers.DrawersFactories;

namespace TORSATOR.SHP.Import {
    class DrawersTextsFactoryByPopulation : DrawersFactory {
        private Library.Config _config;
        private string _formatColumn;
        private Dictionary<ObjectId, uint> _ranges;
        public DrawersTextsFactoryByPopulation(string symbolsPath, string formatColumn, System.Data.DataTable dt, Library.Config cfg, ref BlockTableRecord space, Transaction tr, SHP_ImportLog log) : base(symbolsPath, null, dt, "", ref space, tr, log) {
            this._config = cfg; _formatColumn = formatColumn; }
        /// <summary>
        /// Returns null when no style fits, including when the config is missing or the format
        /// block was not found.
        /// </summary>
        public override SHP_Drawer CreateDrawer(PartRange part, Shape shape) {
            ObjectId style = LabelTemplate(shape);
            if(style.IsNull) return null;
            return new SHP_TextDrawer(part, content(shape), style, ref Space, ref tr);
        }
        private ObjectId LabelTemplate(Shape shape) {
            if(_config == null) return ObjectId.Null;
            if(_ranges == null) readRanges();
            uint population = Population(shape);
            return getStyleFor(population);
        }
        private ObjectId getStyleFor(uint population) {
            if(_ranges == null) return ObjectId.Null;
            // With thresholds 0, 10000 and 100000, a population of 50000 picks the 10000 style;
            // with no match the default pair's key is ObjectId.Null.
            var ranges = from pair in _ranges orderby pair.Value descending where (pair.Value < population) select pair;
            //if no range starts below the population the style does not exist
            ObjectId style = ranges.FirstOrDefault().Key;
            return style;
        }
        private void readRanges() {
            // If the block is missing, _ranges stays null and the read is tried again for the next
            // shape.
            ObjectId style = BlockTemplate(_config.AsString(_formatColumn));
            if(style.IsNull) return;
            BlockTableRecord block = tr.GetObject(style, OpenMode.ForRead) as BlockTableRecord;
            BlockTableRecordEnumerator e = block.GetEnumerator();
            _ranges = new Dictionary<ObjectId, uint>();
            while(e.MoveNext()) {
                MText text = tr.GetObject(e.Current, OpenMode.ForRead) as MText;
                if(text == null) continue;
                TextStyleTableRecord textStyle = tr.GetObject(text.TextStyleId, OpenMode.ForRead) as TextStyleTableRecord;
                if(textStyle == null) continue;
                _ranges[textStyle.ObjectId] = minPopulation(ref textStyle);
            }
        }
        /// <summary>
        /// A name like "Town 10k" splits into two words and "10k" becomes "10000"; a name without
        /// exactly two words, or with a non-numeric second word, gets ushort.MaxValue (65535), so
        /// that style only fits populations above 65535.
        /// </summary>
        private uint minPopulation(ref TextStyleTableRecord style) {
            string name = style.Name;
            string[] tab = name.Split(new char[] { ' ' });
            if(tab.Length != 2) return ushort.MaxValue;
            string number = tab[1];
            string lowpopulation = number.Replace("k", "000");
            uint l_population;
            if(!uint.TryParse(lowpopulation, out l_population)) return ushort.MaxValue;
            return l_population;
        }
        private string content(Shape shape) {
            return shape.Attributes[IndexOf(_formatColumn)].ToString();
        }
        /// <summary>
        /// A missing column or an empty or unparsable value gives 0, which no threshold is below,
        /// so no label is drawn.
        /// </summary>
        private uint Population(Shape shape) {
            int index = IndexOf(_config.AsString("Population"));
            if(index < 0) return 0;
            string populationString = shape.Attributes[index].ToString();
            if(string.IsNullOrEmpty(populationString)) return 0;
            uint pop;
            if(!uint.TryParse(populationString, out pop)) return 0;
            return pop;
        }
    }

}

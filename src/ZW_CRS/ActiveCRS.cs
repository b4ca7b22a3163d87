/*
 * Keeps the coordinate system of the active drawing in an XRecord of model space: the getter reads
 * the stored text and builds a ProjectionInfo from an EPSG code or from WKT, and the setter
 * replaces the record. Each accessor runs in its own transaction.
 */
using System.Collections.Generic;
using DotSpatial.Projections;
using ZWLibrary;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZW_CRS
{
    // the coordinate system of the active drawing: an XRecord "ZW_CRS" in model space holding
    // "EPSG:<code>" or the ESRI WKT of the system; null when the drawing has none
    public static class ActiveCRS
    {
        public const string KEY = "ZW_CRS";

        public static ProjectionInfo CRS
        {
            get
            {
                var doc = Application.DocumentManager.MdiActiveDocument;
                if (doc == null) return null;
                List<string> data;
                using (var tr = doc.Database.TransactionManager.StartTransaction())
                {
                    var ms = tr.GetObject(Blocks.ModelSpace(tr), OpenMode.ForRead);
                    // No record means no coordinate system; the transaction is disposed without a
                    // commit.
                    if (!XRecord.Has(ms, KEY, tr)) return null;
                    XRecord.Read(ms, KEY, tr, out data);
                    tr.Commit();
                }
                // The record's strings are joined back into one text before it is parsed.
                string text = string.Join("", data).Trim();
                if (text.Length == 0) return null;
                int code;
                // E.g. "EPSG:2180" gives code 2180; text with the prefix but no number, such as
                // "EPSG:x", falls through to WKT parsing.
                if (text.StartsWith("EPSG:") && int.TryParse(text.Substring(5), out code))
                    return ProjectionInfo.FromEpsgCode(code);
                return ProjectionInfo.FromEsriString(text);
            }
            set
            {
                var doc = Application.DocumentManager.MdiActiveDocument;
                using (var tr = doc.Database.TransactionManager.StartTransaction())
                {
                    var ms = tr.GetObject(Blocks.ModelSpace(tr), OpenMode.ForWrite);
                    // The old record is removed first so the record holds only the new text.
                    XRecord.Remove(ms, KEY, tr);
                    // A system with a positive authority code is stored as "EPSG:" plus the code,
                    // any other as its WKT.
                    XRecord.Append(ms, KEY, value.AuthorityCode > 0 ? "EPSG:" + value.AuthorityCode : value.ToEsriString(), tr);
                    tr.Commit();
                }
            }
        }
    }
}

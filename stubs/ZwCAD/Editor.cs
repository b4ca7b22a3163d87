// Part of the ZWCAD stand-in: ZwSoft.ZwCAD.EditorInput.Editor (command line: messages, scripted prompts, pickfirst, view, Command).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZwCADHost;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZwSoft.ZwCAD.EditorInput
{
    public partial class Editor
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        internal readonly ViewState view = new ViewState();
        internal ObjectId[] implied = new ObjectId[0];
        Point3d lastPoint;

        internal Editor(Document doc) { Document = doc; }

        public Document Document { get; }
        /// <summary>
        /// The matrix is only stored. Typed points and the view in this editor ignore it, while
        /// setting it in ZWCAD changes the drawing's current UCS.
        /// </summary>
        public Matrix3d CurrentUserCoordinateSystem { get; set; } = Matrix3d.Identity;

        public void WriteMessage(string message, params object[] parameter)
        {
            Host.Write(parameter == null || parameter.Length == 0 ? message : string.Format(message, parameter));
        }

        // ---- prompts: each echoes its message and takes the next input line as the user's answer ----

        PromptResult Ask(PromptOptions o, bool allowNone, bool arbitrary, Func<string, PromptResult> parse, Func<PromptStatus, string, PromptResult> make, string invalid)
        {
            bool kwPrompt = o is PromptKeywordOptions;
            var kwStatus = kwPrompt ? PromptStatus.OK : PromptStatus.Keyword;
            for (int tries = 0; ; tries++)
            {
                // After three unusable answers in a row this stub gives up with Error. ZWCAD
                // instead repeats the prompt until it gets a valid answer or the user cancels.
                if (tries == 3) { Host.WriteLine("Too many invalid answers."); return make(PromptStatus.Error, ""); }
                string line = Input(PromptText(o.Message, o.AppendKeywordsToMessage ? o.Keywords : null, o.DefaultText));
                if (line == null) return make(PromptStatus.Cancel, "");
                if (line.Length == 0)
                {
                    var d = o.DefaultText;
                    if (d != null) { if (kwPrompt) return make(PromptStatus.OK, d); var r = parse(d); if (r != null) return r; }
                    if (!kwPrompt && o.Keywords.Default != null) return make(PromptStatus.Keyword, o.Keywords.Default);
                    if (allowNone) return make(PromptStatus.None, "");
                    continue;
                }
                var kw = o.Keywords.Count > 0 ? o.Keywords.Match(line) : null;
                if (kw != null) return make(kwStatus, kw);
                var res = parse(line);
                if (res != null) return res;
                if (arbitrary) return make(kwStatus, line);
                Host.WriteLine(invalid);
            }
        }

        internal static string PromptText(string message, KeywordCollection kws, string dflt)
        {
            var m = (message ?? "").TrimStart('\n', '\r').TrimEnd();
            if (kws != null && kws.Count > 0) m = m.TrimEnd(':', ' ') + " [" + kws.GetDisplayString(true) + "]";
            if (!string.IsNullOrEmpty(dflt) && !m.Contains("<")) m = m.TrimEnd(':', ' ') + " <" + dflt + ">";
            return m.EndsWith(":") ? m + " " : m + ": ";
        }

        // Shows the prompt, reads the next line (echoed). null = Esc (*cancel*) or end of input.
        internal static string Input(string prompt)
        {
            Host.NewLine();
            Host.Write(prompt);
            var line = Host.ReadInput();
            if (line == null || line.Trim().Equals("*cancel*", StringComparison.OrdinalIgnoreCase)) { Host.WriteLine("*Cancel*"); return null; }
            Host.WriteLine(line);
            return line.Trim();
        }

        public PromptResult GetKeywords(PromptKeywordOptions options)
            => Ask(options, options.AllowNone, options.AllowArbitraryInput, s => null, (s, t) => new PromptResult(s, t), "Invalid option keyword.");

        public PromptDoubleResult GetDouble(PromptDoubleOptions options)
            => (PromptDoubleResult)Ask(options, options.AllowNone, false, s =>
                double.TryParse(s, NumberStyles.Float, Inv, out var v) ? new PromptDoubleResult(PromptStatus.OK, v) : null,
                (s, t) => new PromptDoubleResult(s, 0, t), "Requires numeric value.");

        public PromptPointResult GetPoint(PromptPointOptions options)
        {
            var r = (PromptPointResult)Ask(options, options.AllowNone, options.AllowArbitraryInput, s =>
                TryPoint(s, options.UseBasePoint ? options.BasePoint : lastPoint, out var p) ? new PromptPointResult(PromptStatus.OK, p) : null,
                (s, t) => new PromptPointResult(s, default(Point3d), t), "Invalid point.");
            if (r.Status == PromptStatus.OK) lastPoint = r.Value;
            return r;
        }

        public PromptPointResult GetPoint(string message) => GetPoint(new PromptPointOptions(message));
        public PromptPointResult GetCorner(PromptCornerOptions options) => GetPoint(options);
        public PromptPointResult GetCorner(string message, Point3d basePoint) => GetPoint(new PromptCornerOptions(message, basePoint));

        // "x,y[,z]", or "@dx,dy[,dz]" relative to the base (or last) point.
        internal static bool TryPoint(string s, Point3d basePoint, out Point3d p)
        {
            p = default(Point3d);
            bool rel = s.StartsWith("@");
            var parts = s.TrimStart('@').Split(',');
            if (parts.Length < 2 || parts.Length > 3) return false;
            var v = new double[3];
            for (int i = 0; i < parts.Length; i++)
                if (!double.TryParse(parts[i].Trim(), NumberStyles.Float, Inv, out v[i])) return false;
            p = rel ? new Point3d(basePoint.X + v[0], basePoint.Y + v[1], basePoint.Z + v[2]) : new Point3d(v[0], v[1], v[2]);
            return true;
        }

        // "handle [x,y[,z]]": the entity with that (hex) handle, picked at the given point (else at a point of it).
        public PromptEntityResult GetEntity(PromptEntityOptions options)
        {
            return (PromptEntityResult)Ask(options, options.AllowNone, false, s =>
            {
                var parts = s.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                var id = FindHandle(parts[0]);
                var ent = id.IsNull ? null : Open(id) as Entity;
                if (ent == null) { Host.WriteLine("No entity with handle " + parts[0] + "."); return null; }
                if (!options.Allows(ent)) { Host.WriteLine(options.rejectMessage.TrimStart('\n')); return null; }
                Point3d picked;
                if (parts.Length < 2 || !TryPoint(parts[1].Trim(), lastPoint, out picked)) picked = SelectionGeometry.PickPoint(ent);
                return new PromptEntityResult(PromptStatus.OK, id, picked);
            }, (s, t) => new PromptEntityResult(s, ObjectId.Null, default(Point3d), t), "");
        }

        internal ObjectId FindHandle(string hex)
        {
            if (!long.TryParse(hex, NumberStyles.HexNumber, Inv, out var h)) return ObjectId.Null;
            try { return Document.Database.GetObjectId(false, new Handle(h), 0); } catch (System.Exception) { return ObjectId.Null; }
        }

        internal DBObject Open(ObjectId id)
        {
            try
            {
                using (var tr = Document.Database.TransactionManager.StartTransaction())
                {
                    var o = tr.GetObject(id, OpenMode.ForRead, false);
                    tr.Commit();
                    return o != null && o.IsErased ? null : o;
                }
            }
            catch (System.Exception) { return null; }
        }

        // ---- jig ----

        public PromptResult Drag(Jig jig)
        {
            var prompts = new JigPrompts(this);
            var st = jig.RunSampler(prompts);
            var r = prompts.Last;
            if (r == null) return new PromptResult(PromptStatus.Error);
            if (r.Status != PromptStatus.OK) return new PromptResult(r.Status, r.StringResult);
            if (st != SamplerStatus.Cancel) jig.RunUpdate();
            return new PromptResult(st == SamplerStatus.Cancel ? PromptStatus.Cancel : PromptStatus.OK);
        }

        // ---- view ----

        public ViewTableRecord GetCurrentView()
        {
            return new ViewTableRecord { CenterPoint = view.CenterPoint, Height = view.Height, Width = view.Width, Target = view.Target, ViewDirection = view.ViewDirection, ViewTwist = view.ViewTwist };
        }

        /// <summary>
        /// This only copies the values into the in-memory ViewState, and nothing on screen changes.
        /// In ZWCAD, SetCurrentView changes what the drawing window shows.
        /// </summary>
        public void SetCurrentView(ViewTableRecord value)
        {
            view.CenterPoint = value.CenterPoint; view.Height = value.Height; view.Width = value.Width;
            view.Target = value.Target; view.ViewDirection = value.ViewDirection; view.ViewTwist = value.ViewTwist;
        }

        /// <summary>
        /// Both bodies are empty in this stub, so nothing is regenerated or redrawn. In ZWCAD,
        /// Regen regenerates the drawing and UpdateScreen refreshes the display.
        /// </summary>
        public void Regen() { }
        public void UpdateScreen() { }

        // ---- commands ----

        // Runs a host or plug-in command; the remaining arguments answer its prompts (a ResultBuffer is spread out).
        public void Command(params object[] parameter)
        {
            var args = new List<string>();
            foreach (var p in parameter ?? new object[0])
                if (p is ResultBuffer rb) { foreach (TypedValue tv in rb) args.Add(ArgText(tv.Value)); }
                else if (p is TypedValue tv1) args.Add(ArgText(tv1.Value));
                else args.Add(ArgText(p));
            if (args.Count == 0) return;
            Host.RunCommand(args[0], args.Skip(1).ToList(), false);
        }

        static string ArgText(object v)
        {
            switch (v)
            {
                case null: return "";
                case ObjectId id: return id.Handle.Value.ToString("X");
                case Point3d p: return string.Format(Inv, "{0},{1},{2}", p.X, p.Y, p.Z);
                case Point2d p2: return string.Format(Inv, "{0},{1}", p2.X, p2.Y);
                case IFormattable f: return f.ToString(null, Inv);
                default: return v.ToString();
            }
        }
    }

    internal class ViewState
    {
        public Point2d CenterPoint = new Point2d(0, 0);
        public double Height = 300, Width = 400, ViewTwist;
        public Point3d Target = Point3d.Origin;
        public Vector3d ViewDirection = Vector3d.ZAxis;
    }
}

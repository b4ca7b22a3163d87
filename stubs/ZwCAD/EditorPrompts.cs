// Part of the ZWCAD stand-in: ZwSoft.ZwCAD.EditorInput prompt options, results, keywords and jigs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZwSoft.ZwCAD.EditorInput
{
    public enum PromptStatus { None = 5000, OK = 5100, Keyword = -5005, Cancel = -5002, Error = -5001 }

    public enum SamplerStatus { OK = 0, NoChange = 1, Cancel = 2 }

    [Flags]
    public enum UserInputControls
    {
        GovernedByOrthoMode = 1, NullResponseAccepted = 2,
        NoZeroResponseAccepted = 32,
    }

    public partial class Keyword
    {
        public Keyword(string globalName, string localName, string displayName) { GlobalName = globalName; LocalName = localName; DisplayName = displayName; }
        public string GlobalName { get; }
        public string LocalName { get; }
        public string DisplayName { get; }
    }

    public partial class KeywordCollection : IEnumerable
    {
        readonly List<Keyword> list = new List<Keyword>();
        public void Add(string globalName) => Add(globalName, globalName, globalName);
        public void Add(string globalName, string localName, string displayName) => list.Add(new Keyword(globalName, localName, displayName));
        public void Clear() => list.Clear();
        public int Count => list.Count;
        public string Default { get; set; }
        public string GetDisplayString(bool showNoDefault) => string.Join("/", list.Select(k => k.DisplayName));
        public IEnumerator GetEnumerator() => list.GetEnumerator();

        // CAD matching: a whole keyword (case-insensitive), else a unique prefix. Returns the global name, or null.
        internal string Match(string input)
        {
            var exact = list.FirstOrDefault(k => string.Equals(k.LocalName, input, StringComparison.OrdinalIgnoreCase) || string.Equals(k.GlobalName, input, StringComparison.OrdinalIgnoreCase) || string.Equals(k.GlobalName, input.TrimStart('_'), StringComparison.OrdinalIgnoreCase));
            if (exact != null) return exact.GlobalName;
            var pre = list.Where(k => k.LocalName.StartsWith(input, StringComparison.OrdinalIgnoreCase) || k.GlobalName.StartsWith(input.TrimStart('_'), StringComparison.OrdinalIgnoreCase)).ToList();
            return pre.Count == 1 ? pre[0].GlobalName : null;
        }
    }

    public abstract partial class PromptOptions
    {
        protected PromptOptions(string message) { Message = message ?? ""; }
        public string Message { get; set; }
        public KeywordCollection Keywords { get; } = new KeywordCollection();
        public bool AppendKeywordsToMessage { get; set; } = true;

        // "Message [A/B]: " with "A B": the message is kept whole, the global keywords are added.
        public void SetMessageAndKeywords(string messageAndKeywords, string globalKeywords)
        {
            Message = messageAndKeywords;
            AppendKeywordsToMessage = false;
            Keywords.Clear();
            var local = messageAndKeywords.Contains("[") && messageAndKeywords.Contains("]")
                ? messageAndKeywords.Substring(messageAndKeywords.IndexOf('[') + 1, messageAndKeywords.LastIndexOf(']') - messageAndKeywords.IndexOf('[') - 1).Split('/') : new string[0];
            var global = (globalKeywords ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < global.Length; i++)
            {
                var l = local.Length == global.Length ? local[i].Trim() : global[i];
                Keywords.Add(global[i], l, l);
            }
        }

        internal virtual string DefaultText => Keywords.Default;
    }

    public partial class PromptKeywordOptions : PromptOptions
    {
        public PromptKeywordOptions(string message) : base(message) { }
        public PromptKeywordOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords) { SetMessageAndKeywords(messageAndKeywords, globalKeywords); }
        public bool AllowNone { get; set; }
        public bool AllowArbitraryInput { get; set; }
    }

    public abstract partial class PromptNumericalOptions : PromptOptions
    {
        protected PromptNumericalOptions(string message) : base(message) { }
        public bool AllowNone { get; set; }
        public bool UseDefaultValue { get; set; }
    }

    public partial class PromptDoubleOptions : PromptNumericalOptions
    {
        public PromptDoubleOptions(string message) : base(message) { }
        public double DefaultValue { get; set; }
        internal override string DefaultText => UseDefaultValue ? DefaultValue.ToString(System.Globalization.CultureInfo.InvariantCulture) : null;
    }

    public partial class PromptPointOptions : PromptOptions
    {
        public PromptPointOptions(string message) : base(message) { }
        public Point3d BasePoint { get; set; }
        public bool UseBasePoint { get; set; }
        public bool AllowNone { get; set; }
        public bool AllowArbitraryInput { get; set; }
        internal override string DefaultText => null;
    }

    public partial class PromptCornerOptions : PromptPointOptions
    {
        public PromptCornerOptions(string message, Point3d basePoint) : base(message) { BasePoint = basePoint; UseBasePoint = true; }
    }

    public partial class PromptEntityOptions : PromptOptions
    {
        internal readonly List<Tuple<Type, bool>> allowed = new List<Tuple<Type, bool>>();
        internal string rejectMessage = "\nObject of the wrong type.";
        public PromptEntityOptions(string message) : base(message) { }
        public bool AllowNone { get; set; }
        public void SetRejectMessage(string message) => rejectMessage = message;
        public void AddAllowedClass(Type type, bool exactMatch) => allowed.Add(Tuple.Create(type, exactMatch));
        internal bool Allows(Entity e) => allowed.Count == 0 || allowed.Any(t => t.Item2 ? e.GetType() == t.Item1 : t.Item1.IsInstanceOfType(e));
        internal override string DefaultText => null;
    }

    public partial class PromptSelectionOptions
    {
        public string MessageForAdding { get; set; } = "Select objects";
        public bool RejectObjectsOnLockedLayers { get; set; }
    }

    public partial class PromptResult
    {
        internal PromptResult(PromptStatus status, string text = "") { Status = status; StringResult = text ?? ""; }
        public PromptStatus Status { get; }
        public string StringResult { get; }
        public override string ToString() => "(" + Status + "," + StringResult + ")";
    }

    public partial class PromptDoubleResult : PromptResult
    {
        internal PromptDoubleResult(PromptStatus s, double v = 0, string text = "") : base(s, text) { Value = v; }
        public double Value { get; }
    }

    public partial class PromptPointResult : PromptResult
    {
        internal PromptPointResult(PromptStatus s, Point3d v = default(Point3d), string text = "") : base(s, text) { Value = v; }
        public Point3d Value { get; }
    }

    public partial class PromptEntityResult : PromptResult
    {
        internal PromptEntityResult(PromptStatus s, ObjectId id = default(ObjectId), Point3d picked = default(Point3d), string text = "") : base(s, text) { ObjectId = id; PickedPoint = picked; }
        public ObjectId ObjectId { get; }
        public Point3d PickedPoint { get; }
    }

    public partial class PromptSelectionResult : PromptResult
    {
        internal PromptSelectionResult(PromptStatus s, SelectionSet v = null) : base(s) { Value = v; }
        public SelectionSet Value { get; }
    }

    // Jigs: Editor.Drag calls the jig's Sampler once with the scripted point, then Update.
    public abstract partial class Jig
    {
        protected abstract SamplerStatus Sampler(JigPrompts prompts);
        internal SamplerStatus RunSampler(JigPrompts prompts) => Sampler(prompts);
        internal virtual bool RunUpdate() => true;
    }

    public abstract partial class EntityJig : Jig
    {
        protected EntityJig(Entity entity) { Entity = entity; }
        protected Entity Entity { get; }
        protected abstract bool Update();
        internal override bool RunUpdate() => Update();
    }

    public abstract partial class JigPromptOptions : PromptOptions
    {
        protected JigPromptOptions() : base("") { }
        public UserInputControls UserInputControls { get; set; }
        internal override string DefaultText => null;
    }

    public partial class JigPromptPointOptions : JigPromptOptions
    {
        public JigPromptPointOptions() { }
        public JigPromptPointOptions(string message) { Message = message; }
        public Point3d BasePoint { get; set; }
        public bool UseBasePoint { get; set; }
    }

    public partial class JigPrompts
    {
        readonly Editor editor;
        internal PromptResult Last;
        internal JigPrompts(Editor editor) { this.editor = editor; }

        public PromptPointResult AcquirePoint(JigPromptPointOptions options)
        {
            var ppo = new PromptPointOptions(options.Message) { BasePoint = options.BasePoint, UseBasePoint = options.UseBasePoint, AppendKeywordsToMessage = options.AppendKeywordsToMessage,
                AllowNone = (options.UserInputControls & UserInputControls.NullResponseAccepted) != 0 };
            foreach (Keyword k in options.Keywords) ppo.Keywords.Add(k.GlobalName, k.LocalName, k.DisplayName);
            // One typed line answers the whole drag. ZWCAD calls AcquirePoint again on each cursor
            // move while the jig runs.
            var r = editor.GetPoint(ppo);
            Last = r;
            return r;
        }
    }
}

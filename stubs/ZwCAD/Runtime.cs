// Part of the ZWCAD stand-in: ZwSoft.ZwCAD.Runtime (commands, extension applications, errors, RX classes).
using System;

namespace ZwSoft.ZwCAD.Runtime
{
    [Flags]
    public enum CommandFlags { Modal = 0, Transparent = 1, UsePickSet = 2, Redraw = 4, NoPerspective = 8, NoMultiple = 16, NoTileMode = 32, NoPaperSpace = 64, NoOem = 256, Undefined = 512, InProgress = 1024, Defun = 2048, NoNewStack = 65536, NoInternalLock = 131072, DocReadLock = 524288, DocExclusiveLock = 1048576, Session = 2097152, Interruptible = 4194304, NoHistory = 8388608, NoUndoMarker = 16777216, NoBlockEditor = 33554432 }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public partial class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) { GlobalName = globalName; }
        public CommandMethodAttribute(string globalName, CommandFlags flags) : this(globalName) { Flags = flags; }
        public CommandMethodAttribute(string groupName, string globalName, CommandFlags flags) : this(globalName, flags) { GroupName = groupName; }
        public CommandMethodAttribute(string groupName, string globalName, string localizedNameId, CommandFlags flags) : this(groupName, globalName, flags) { LocalizedNameId = localizedNameId; }
        public string GlobalName { get; }
        public string GroupName { get; }
        public string LocalizedNameId { get; }
        public CommandFlags Flags { get; }
    }

    public partial interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    public enum ErrorStatus
    {
        OK = 0, NotImplementedYet = 1, NotApplicable = 2, InvalidInput = 3, AmbiguousInput = 4, InvalidOpenState = 8,
        NullHandle = 11, UnknownHandle = 13, NullObjectPointer = 15, NullObjectId = 16, NullBlockName = 17, NullEntityPointer = 20, IllegalEntityType = 21,
        KeyNotFound = 22, DuplicateKey = 23, InvalidIndex = 24, AlreadyInDb = 26, InvalidExtents = 30, InvalidKey = 33,
        WrongObjectType = 34, WrongDatabase = 35, NotOpenForWrite = 45, InvalidBlockName = 47, FileNotFound = 76, WasErased = 80,
        NotAnEntity = 93, DuplicateRecordName = 95, SelfReference = 97, WasNotOpenForWrite = 100, ClosePartialFailure = 103,
        CannotBeErasedByCaller = 105, NoDatabase = 113, RegappIdNotFound = 115, NotInDatabase = 126, NotInPaperspace = 130,
        InvalidDwgFile = 148, Unimplemented = 160, NullExtents = 245, DwgOutOfRange = 246, InvalidObjectState = 250,
        OperationInProgress = 301, MissingRequiredArgument = 302, InvalideContext = 303, FileNotFoundError = 304, Ambiguous = 305,
        XrefFileLockViolation = 306, OperationCanceled = 307, NotSavedAsWblock = 308, NoFileName = 309, LicenseExpired = 310,
        InvalidOptionValue = 311, InvalidFileLock = 312, FatalError = 313, ExceptionError = 314, Default = 315, CannotBeErased = 316,
        Cancel = 317, UserExit = 318, AlreadyMapped = 319, BadArgument = 320, InvalidAxis = 321,
    }

    public partial class Exception : System.Exception
    {
        public Exception() : this(ErrorStatus.OK) { }
        public Exception(ErrorStatus errorStatus) : base(errorStatus.ToString()) { ErrorStatus = errorStatus; }
        public Exception(ErrorStatus errorStatus, string message) : base(message) { ErrorStatus = errorStatus; }
        public ErrorStatus ErrorStatus { get; }
    }

    public enum LispDataType
    {
        None = 5000, Double = 5001, Point2d = 5002, Int16 = 5003, Angle = 5004, Text = 5005, ObjectId = 5006, SelectionSet = 5007,
        Orientation = 5008, Point3d = 5009, Int32 = 5010, ListBegin = 5016, ListEnd = 5017, DottedPair = 5018, Nil = 5019, Void = 5014, T_atom = 5021
    }

    public partial class DisposableWrapper : MarshalByRefObject, IDisposable
    {
        public bool IsDisposed { get; private set; }
        public void Dispose() { if (IsDisposed) return; DeleteUnmanagedObject(); IsDisposed = true; GC.SuppressFinalize(this); }
        protected virtual void DeleteUnmanagedObject() { }
    }

    public partial class RXObject : DisposableWrapper, ICloneable
    {
        public static RXClass GetClass(Type type) => RXClass.Of(type);
        public virtual object Clone() => MemberwiseClone();
    }

    public sealed partial class RXClass
    {
        static readonly System.Collections.Generic.Dictionary<Type, RXClass> all = new System.Collections.Generic.Dictionary<Type, RXClass>();
        RXClass(Type t) { Type = t; }
        internal Type Type { get; }
        internal static RXClass Of(Type t) { lock (all) { if (!all.TryGetValue(t, out var c)) all[t] = c = new RXClass(t); return c; } }
        static readonly System.Collections.Generic.Dictionary<string, string> dxf = new System.Collections.Generic.Dictionary<string, string>
        { ["Polyline"] = "LWPOLYLINE", ["DBPoint"] = "POINT", ["BlockReference"] = "INSERT", ["DBText"] = "TEXT", ["RasterImage"] = "IMAGE", ["Polyline2d"] = "POLYLINE",
          ["Polyline3d"] = "POLYLINE", ["Table"] = "ACAD_TABLE", ["Vertex2d"] = "VERTEX", ["PolylineVertex3d"] = "VERTEX", ["DBDictionary"] = "DICTIONARY", ["RasterImageDef"] = "IMAGEDEF" };
        public string Name => "AcDb" + Type.Name;
        public string DxfName => dxf.TryGetValue(Type.Name, out var n) ? n : Type.Name.ToUpperInvariant();
        public RXClass MyParent => Type.BaseType == null ? null : Of(Type.BaseType);
        public bool IsDerivedFrom(RXClass other) => other != null && other.Type.IsAssignableFrom(Type);
        public override string ToString() => Name;
    }
}

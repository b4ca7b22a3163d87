// Part of the ZWCAD stand-in: ZwSoft.ZwCAD.Runtime (commands, extension applications, errors, RX classes).
using System;

namespace ZwSoft.ZwCAD.Runtime
{
    [Flags]
    public enum CommandFlags { Transparent = 1, UsePickSet = 2, Session = 2097152 }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public partial class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) { GlobalName = globalName; }
        public CommandMethodAttribute(string globalName, CommandFlags flags) : this(globalName) { Flags = flags; }
        public string GlobalName { get; }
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
        UnknownHandle = 13, NullObjectPointer = 15, NullObjectId = 16, NullEntityPointer = 20,
        KeyNotFound = 22, InvalidIndex = 24, AlreadyInDb = 26,
        WrongObjectType = 34, FileNotFound = 76, WasErased = 80,
        DuplicateRecordName = 95,
        NoDatabase = 113, NotInDatabase = 126,
        InvalidDwgFile = 148, Unimplemented = 160, NullExtents = 245, DwgOutOfRange = 246, InvalidObjectState = 250,
        OperationInProgress = 301, MissingRequiredArgument = 302, InvalideContext = 303, FileNotFoundError = 304, Ambiguous = 305,
        XrefFileLockViolation = 306, OperationCanceled = 307, NotSavedAsWblock = 308, NoFileName = 309, LicenseExpired = 310,
        InvalidOptionValue = 311, InvalidFileLock = 312, FatalError = 313, ExceptionError = 314, Default = 315, CannotBeErased = 316,
        Cancel = 317, UserExit = 318, AlreadyMapped = 319, BadArgument = 320,
    }

    public partial class Exception : System.Exception
    {
        public Exception(ErrorStatus errorStatus) : base(errorStatus.ToString()) { ErrorStatus = errorStatus; }
        public Exception(ErrorStatus errorStatus, string message) : base(message) { ErrorStatus = errorStatus; }
        public ErrorStatus ErrorStatus { get; }
    }

    public enum LispDataType
    {
        Text = 5005, ObjectId = 5006,
    }

    public partial class DisposableWrapper : MarshalByRefObject, IDisposable
    {
        public bool IsDisposed { get; private set; }
        public void Dispose() { if (IsDisposed) return; DeleteUnmanagedObject(); IsDisposed = true; GC.SuppressFinalize(this); }
        /// <summary>
        /// Empty in this stub, so Dispose only sets IsDisposed and suppresses finalization; there
        /// is no native object to release.
        /// </summary>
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
        public string Name => "AcDb" + Type.Name;
        public bool IsDerivedFrom(RXClass other) => other != null && other.Type.IsAssignableFrom(Type);
        public override string ToString() => Name;
    }
}

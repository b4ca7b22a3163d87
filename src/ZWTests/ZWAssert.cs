/*
 * Assertion helpers for the tests: a check that does not hold throws a private exception whose
 * message describes the failure and ends with an error status in parentheses, InvalidInput unless
 * the caller passes another. The suite runner catches it and prints the message.
 */
using System;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace ZWTests
{
    public class ZWAssert
    {
        class Failed : System.Exception
        {
            public Failed(string message, ErrorStatus es) : base(message + " (" + es + ")") { }
        }
        static void fail(string message, ErrorStatus es) { throw new Failed(message, es); }

        public static void True(bool b) { True(b, ErrorStatus.InvalidInput); }
        public static void True(bool b, ErrorStatus es) { if (!b) fail("expected true", es); }
        public static void False(bool b) { False(b, ErrorStatus.InvalidInput); }
        public static void False(bool b, ErrorStatus es) { if (b) fail("expected false", es); }
        /// <summary>
        /// The new modifier hides object.Equals(object, object), so ZWAssert.Equals(a, b) asserts
        /// instead of returning a bool.
        /// </summary>
        public new static void Equals(object expected, object actual) { Equals(expected, actual, ErrorStatus.InvalidInput); }
        public static void Equals(object expected, object actual, ErrorStatus es)
        {
            // object.Equals treats two nulls as equal and compares boxed numbers by type too, so 1
            // and 1L fail.
            if (!object.Equals(expected, actual)) fail("expected <" + expected + "> but was <" + actual + ">", es);
        }
        public static void Equals(Point3d expected, Point3d actual, double tolerance)
        {
            // Points pass when their 3D distance is at most the tolerance.
            if (expected.DistanceTo(actual) > tolerance) fail("expected <" + expected + "> but was <" + actual + ">", ErrorStatus.InvalidInput);
        }
        public static void Equals(double expected, double actual, double tolerance)
        {
            if (Math.Abs(expected - actual) > tolerance) fail("expected <" + expected + "> but was <" + actual + ">", ErrorStatus.InvalidInput);
        }
        public static void NotNull(object o) { if (o == null) fail("expected not null", ErrorStatus.InvalidInput); }
        /// <summary>
        /// Passes only for OK; any other status becomes the status in the message.
        /// </summary>
        public static void Error(ErrorStatus es) { if (es != ErrorStatus.OK) fail("error status", es); }
        public static void IsKindOf(object o, Type t)
        {
            if (o == null || !t.IsInstanceOfType(o)) fail("expected a " + t.Name + " but was " + (o == null ? "null" : o.GetType().Name), ErrorStatus.InvalidInput);
        }
        public static void IsEmptyString(string s) { if (!string.IsNullOrEmpty(s)) fail("expected an empty string but was <" + s + ">", ErrorStatus.InvalidInput); }
    }
}

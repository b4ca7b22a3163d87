/*
 * Runs a list of test types one after another, printing one result line per type and then a
 * passed/failed count. Each type gets a fresh instance that goes through Initialize, Evaluate and
 * Finalize; a non-OK status or any exception counts as a failure, and the instance's transaction
 * is released in every case.
 */
using System;
using System.Collections.Generic;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;

namespace ZWTests
{
    public class T_TestSuite : T_TestCase
    {
        protected List<Type> _tests = new List<Type>();
        public override void Evaluate()
        {
            int failed = 0;
            foreach (Type t in _tests)
            {
                string result = run(t);
                if (result != "OK") failed++;
                ZWPrinter.Print("\n" + t.Name + ": " + result);
            }
            ZWPrinter.Print("\n" + GetType().Name + ": " + (_tests.Count - failed) + " passed, " + failed + " failed");
        }
        static string run(Type t)
        {
            T_TestCase c = null;
            try
            {
                // The true argument lets a non-public parameterless constructor be used.
                c = (T_TestCase)Activator.CreateInstance(t, true);
                ErrorStatus es = c.Initialize();
                if (es != ErrorStatus.OK) return "FAILED in Initialize: " + es;
                c.Evaluate();
                es = c.Finalize();
                if (es != ErrorStatus.OK) return "FAILED in Finalize: " + es;
                return "OK";
            }
            catch (System.Exception x)
            {
                // An exception thrown by the test's constructor arrives wrapped by the reflection
                // call, so the inner one is reported.
                if (x is System.Reflection.TargetInvocationException && x.InnerException != null) x = x.InnerException;
                var rx = x as ZwSoft.ZwCAD.Runtime.Exception;
                // The status is shown only when the message is not already the status name, e.g. a
                // CAD exception whose message is just "InvalidInput" prints "FAILED: InvalidInput"
                // once.
                return "FAILED: " + (rx != null && x.Message != rx.ErrorStatus.ToString() ? rx.ErrorStatus + " " : "") + x.Message;
            }
            finally
            {
                if (c != null) c.abort();
            }
        }
    }
}

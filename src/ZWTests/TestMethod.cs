/*
 * Marks a method as a test; only methods may carry it.
 */
using System;

namespace ZWTests
{
    [AttributeUsage(AttributeTargets.Method)]
    public class TestMethod : Attribute { }
}

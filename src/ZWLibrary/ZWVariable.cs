/*
 * Reads and writes one CAD system variable named at construction: reads convert the value to int,
 * and writes cast it to short, so 40000 would be stored as -25536.
 */
using System;
using Core = ZwSoft.ZwCAD.ApplicationServices.Core;

namespace ZWLibrary
{
    // A system variable of the CAD.
    public class ZWVariable
    {
        string _name;

        public ZWVariable(string name)
        {
            _name = name;
        }

        public int GetAsInt()
        {
            return Convert.ToInt32(Core.Application.GetSystemVariable(_name));
        }

        public void Set(int value)
        {
            Core.Application.SetSystemVariable(_name, (short)value);
        }
    }
}

/*
 * Process entry point whose body is empty, so running it does nothing.
 */
using System;

namespace WMS
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
        }
    }
}

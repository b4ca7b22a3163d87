/*
 * Exception with the fixed message "Not initialized yet", which GMLWriter.Save throws when
 * Features is unset.
 */
using System;

namespace GML.GML2.Extended
{
    public class NotInitializedYetException : Exception
    {
        public NotInitializedYetException() : base("Not initialized yet")
        {
        }
    }
}

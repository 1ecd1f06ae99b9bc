/*
 * Exception for report tag errors, built from a message only.
 */
using System;

namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
    public class ReportTagException : Exception
    {
        public ReportTagException(string message) : base(message) { ; }
    }
}

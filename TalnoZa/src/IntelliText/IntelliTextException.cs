/*
 * Exception type for the IntelliText namespace, built with the base parameterless constructor.
 */
using System;

namespace TalnoZa.IntelliText {
    public class IntelliTextException : Exception {

        public IntelliTextException() : base() {
        }
    }
}

///
/// InvalidCLIArgumentsException.cs - OOD Project #1
/// Version 1.0
/// 
/// Description: This file defines the Exception that needs to be thrown when commandline  
///              arguments except fewer than the required count.
/// 
///  Public Interface:
///  =================
///  InvalidCLIArgumentsException()
///  InvalidCLIArgumentsException(String message)
///  InvalidCLIArgumentsException(String message, Exception inner)
///  InvalidCLIArgumentsException(String module,String message)
/// 
using System;

namespace CompositeTextAnalyzer.Exceptions
{
    /// <summary>
    /// Serializable lets the exception cross serialization boundaries like other framework
    /// exceptions.
    /// </summary>
    [Serializable]
    public class InvalidCLIArgumentsException : Exception
    {

        public InvalidCLIArgumentsException() { }
        public InvalidCLIArgumentsException(string message) : base(message) { }
        public InvalidCLIArgumentsException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// This overload keeps the message, and the module that raised it as Source.
        /// </summary>
        public InvalidCLIArgumentsException(string module, string message) : base(message) { Source = module; }
    }
}

/*
 * Two exception types with fixed messages, signalling corrupt data and invalid parameters.
 */
using System;

namespace SevenZip
{
    class DataErrorException : System.ApplicationException
    {
        public DataErrorException() : base("Data Error") { }
    }

    class InvalidParamException : System.ApplicationException
    {
        public InvalidParamException() : base("Invalid Parameter") { }
    }
}

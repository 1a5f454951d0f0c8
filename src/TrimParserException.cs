/*
 * Exception that carries only a message, with no extra data or behaviour of its own.
 */
using ServiceStack;
using System;
using System.Web.Configuration;
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service
{
    public class TrimParserException : Exception
    {
        public TrimParserException(string message)
            : base(message)
        {

        }
    }
}

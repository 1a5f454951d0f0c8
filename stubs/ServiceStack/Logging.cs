// Stand-in for the ServiceStack framework (only ServiceStack.Text is served): written from its callers; JSON and JSV go through ServiceStack.Text.
using System;

namespace ServiceStack.Logging
{
    public interface ILog
    {
        bool IsDebugEnabled { get; }
        void Debug(object message);
        void DebugFormat(string format, params object[] args);
        void InfoFormat(string format, params object[] args);
        void Warn(object message);
        void Error(object message);
        void Error(object message, Exception exception);
        void ErrorFormat(string format, params object[] args);
    }

    public static class LogManager
    {
        /// <summary>A logger that writes info, warnings and errors to standard error; debug output is off.</summary>
        public static ILog GetLogger(Type type)
        {
            // This stub always returns a console logger; in ServiceStack, GetLogger asks
            // LogManager.LogFactory, which is a NullLogFactory that writes nothing unless another
            // factory is set.
            return new ConsoleLogger(type.Name);
        }
    }

    class ConsoleLogger : ILog
    {
        readonly string name;

        public ConsoleLogger(string name) { this.name = name; }

        public bool IsDebugEnabled => false;

        public void Debug(object message) { }
        public void DebugFormat(string format, params object[] args) { }
        public void InfoFormat(string format, params object[] args) { Write("INFO", string.Format(format, args), null); }
        public void Warn(object message) { Write("WARN", message, null); }
        public void Error(object message) { Write("ERROR", message, null); }
        public void Error(object message, Exception exception) { Write("ERROR", message, exception); }
        public void ErrorFormat(string format, params object[] args) { Write("ERROR", string.Format(format, args), null); }

        void Write(string level, object message, Exception exception)
        {
            Console.Error.WriteLine("{0} {1}: {2}{3}", level, name, message,
                exception == null ? "" : Environment.NewLine + exception);
        }
    }
}

/*
 * Wraps a COM dispatch object handed over by ScriptEngine and lets callers invoke its methods by
 * name through late binding. CallMethod forwards calls to that object. When a call fails, it
 * rethrows the exception recorded on the engine's site in preference to the raw invocation error.
 * Disposing releases the COM object, and CallMethod throws after that.
 */
using System;
using System.Reflection;

namespace W.Client.Utils
{
    // Parsed script.

    public sealed class ParsedScript : IDisposable
    {
        private object _dispatch;
        private readonly ScriptEngine _engine;

        internal ParsedScript(ScriptEngine engine, IntPtr dispatch)
        {
            _engine = engine;
            // Turns the raw IUnknown pointer into a runtime wrapper that InvokeMember can bind
            // against.
            _dispatch = System.Runtime.InteropServices.Marshal
                .GetObjectForIUnknown(dispatch);
        }
        public object CallMethod(string methodName, params object[] arguments)
        {
            if (_dispatch == null)
                throw new InvalidOperationException();

            if (methodName == null)
                throw new ArgumentNullException("methodName");

            try
            {
                return _dispatch.GetType().InvokeMember(
                    methodName,
                    BindingFlags.InvokeMethod,
                    null, _dispatch, arguments);
            }
            catch
            {
                if (_engine.Site.LastException != null)
                    throw _engine.Site.LastException;

                throw;
            }
        }

        void IDisposable.Dispose()
        {
            if (_dispatch != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(
                    _dispatch);
                _dispatch = null;
            }
        }
    }
}

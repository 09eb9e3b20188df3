// Stand-in for HslCommunication's log interface (no registry serves HslCommunication): only
// what the stand-in WebSocketServer writes to the log that W.Client gives it.
namespace HslCommunication.LogNet
{
    /// <summary>
    /// Somewhere to write log lines.
    /// </summary>
    public interface ILogNet
    {
        void WriteInfo(string text);

        void WriteError(string text);
    }
}

using System;

namespace W.Client.Utils
{
    /// <summary>
    /// 脚本引擎：ParsedScript 调用失败时从 Site 取脚本抛出的异常
    /// </summary>
    public sealed class ScriptEngine
    {
        public ScriptSite Site { get; } = new ScriptSite();

        public sealed class ScriptSite
        {
            public Exception LastException { get; set; }
        }
    }
}

namespace W.Client.Base
{
    /// <summary>
    /// 执行结果
    /// </summary>
    public class ExecResult
    {
        public bool _Result;
        public string _ErrorCode;

        public static ExecResult SetResultOK()
        {
            return new ExecResult { _Result = true };
        }

        public static ExecResult SetResultNO()
        {
            return new ExecResult { _Result = false };
        }

        public static ExecResult SetResultError()
        {
            return new ExecResult { _Result = false, _ErrorCode = "Error" };
        }
    }
}

/*
 * Declares an internal HttpUtil class that has no members.
 */
using System.Net.Cache;
using System.Net.Security;

namespace W.Client.Base.CommonUtils
{
    class HttpUtil
    {
    }
}

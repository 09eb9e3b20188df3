/*
 * Declares an internal MD5Util class that has no members.
 */
using System.Security.Cryptography;

namespace W.Client.Base.CommonUtils
{
    class MD5Util
    {
    }
}

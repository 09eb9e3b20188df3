/*
 * Checks a permission code against AppData.UserPermition by linear scan with Equals; a null code
 * throws once the list has any entry.
 */
using W.Client.Data;

namespace W.Client.Utils
{
    public class UserPermition
    {
        /// <summary>
        /// 判断用户是否有该权限
        /// </summary>
        public static bool HasPermition(string aPermitionCode)
        {
            foreach (var item in AppData.UserPermition)
            {
                if (aPermitionCode.Equals(item))
                {
                    return true;
                }
            }

            return false;
        }
    }
}

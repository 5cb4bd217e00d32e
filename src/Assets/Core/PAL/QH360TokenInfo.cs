/*
 * Keeps only the decoded access_token from a key=value token string; a missing key yields an empty
 * string.
 */
using Assets.Core.Helper;

namespace Assets.Core.PAL
{
    // 360 登录令牌 "access_token=..&expires_in=.."
    public class QH360TokenInfo
    {
        public string AccessToken;

        public QH360TokenInfo(string info)
        {
            AccessToken = DRAVEVANHelper.ParseUrlParaByKey(info, "access_token");
        }
    }
}

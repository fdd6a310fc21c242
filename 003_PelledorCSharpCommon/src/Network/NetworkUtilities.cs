using System;
using System.Text.RegularExpressions;

namespace Pelledor.CSharpCommon.Network
{
    public static class NetworkUtilities
    {
        public static bool IsIPValid(string ip)
        {
            String pattern = @"\b(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\b";
            return Regex.IsMatch(ip, pattern);
        }

        public static bool IsMACValid(string mac)
        {
            String pattern = @"\b(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\b";
            return Regex.IsMatch(mac, pattern);
        }
    }
}

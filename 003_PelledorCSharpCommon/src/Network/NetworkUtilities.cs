/*
 * Regex checks for text formats: dotted IPv4 addresses and colon-separated MAC addresses, each
 * anchored to match the whole string.
 */
using System;
using System.Text.RegularExpressions;

namespace Pelledor.CSharpCommon.Network
{
    public static class NetworkUtilities
    {
        public static bool IsIPValid(string ip)
        {
            String pattern = @"^(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$";
            return Regex.IsMatch(ip, pattern);
        }

        public static bool IsMACValid(string mac)
        {
            // Six colon-separated hex pairs, e.g. 00:1A:2B:3C:4D:5E.
            String pattern = @"^(?:[0-9A-Fa-f]{2}:){5}[0-9A-Fa-f]{2}$";
            return Regex.IsMatch(mac, pattern);
        }
    }
}

using System;
using System.Text;

namespace Game.Remote.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// The name in Base64 of its UTF-8 bytes, e.g. for a log line.
        /// </summary>
        public static string EncodeName(this string name)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(name));
        }
    }
}

namespace Game.Remote.SimpleJson
{
}

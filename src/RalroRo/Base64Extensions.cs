using System;

namespace RalroRo
{
    public static class Base64Extensions
    {
        /// <summary>
        /// A random string of length base64 characters.
        /// </summary>
        public static string GenerateBase64(this int length)
        {
            var bytes = new byte[length];
            System.Random.Shared.NextBytes(bytes);
            return Convert.ToBase64String(bytes).Substring(0, length);
        }
    }
}

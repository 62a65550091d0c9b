using System;
using System.Text;

namespace CssHtmlUtils
{
    /// <summary>
    /// Makes random strings of letters and digits, for markers that must not match typed text.
    /// </summary>
    internal static class RandomTextGenerator
    {
        private const string Characters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        private static readonly Random Random = new Random();

        public static string Generate(int length)
        {
            var text = new StringBuilder(length);
            lock (Random)
            {
                for (int i = 0; i < length; i++)
                {
                    text.Append(Characters[Random.Next(Characters.Length)]);
                }
            }
            return text.ToString();
        }
    }
}

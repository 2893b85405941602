using System.Security.Cryptography;
using System.Text;

namespace BattleLogic
{
    public static class EncryptUtil
    {
        /// <summary>
        /// MD5 of the UTF-8 text as 32 lowercase hex digits; null counts as empty text.
        /// </summary>
        public static string MD5Encrypt(string text)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty));
            StringBuilder sb = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }
}

using System.Security;

namespace Torritix.Obviria.FrameworkCore
{
    public static class SecureStringUtil
    {
        public static SecureString ConvertStringToSecureString(string value)
        {
            var secure = new SecureString();
            foreach (var c in value ?? string.Empty)
            {
                secure.AppendChar(c);
            }

            secure.MakeReadOnly();
            return secure;
        }
    }
}

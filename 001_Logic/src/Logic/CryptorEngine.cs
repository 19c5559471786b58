using System;

namespace time.track.utils
{
    public static class CryptorEngine
    {
        public static string Decrypt(string text)
        {
            throw new NotImplementedException("issue 6");
        }
    }
}

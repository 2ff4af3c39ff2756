// Stand-in for the MetooPlatformIF SDK's AnyConvert: converts a whole number between bases 2..36.
namespace MetooPlatformIF.Code
{
    public class AnyConvert
    {
        const string Digits = "0123456789abcdefghijklmnopqrstuvwxyz";

        public string X2X(string value, int fromBase, int toBase)
        {
            ulong n = 0;
            foreach (char c in value.Trim().ToLowerInvariant()) n = n * (ulong)fromBase + (ulong)Digits.IndexOf(c);
            string result = "";
            do { result = Digits[(int)(n % (ulong)toBase)] + result; n /= (ulong)toBase; } while (n > 0);
            return result;
        }
    }
}

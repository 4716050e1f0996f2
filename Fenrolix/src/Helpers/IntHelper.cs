/*
 * Parses an integer, clamping negatives to 0 and returning defaultN (1 unless given) for null or
 * non-numeric text, e.g. "-3" gives 0.
 */
namespace Fenrolix.Helpers
{
    public static class IntHelper
    {
        public static int GetNumberFromString(string parseString, int defaultN = 1)
        {
            int n;
            if (int.TryParse(parseString, out n))
            {
                if (n < 0)
                {
                    n = 0;
                }
            }
            else
            {
                n = defaultN;
            }
            return n;
        }
    }
}

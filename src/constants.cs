/*
 * Shared zero and one values for number arithmetic, built without a message callback.
 */
namespace cflculator
{
    public class constants
    {
        public static number zero = new number(false, new int[] { 0 }, null);
        public static number one = new number(false, new int[] { 1 }, null);
    }
}

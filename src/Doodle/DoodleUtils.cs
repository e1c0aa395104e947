/*
 * Treats null and the empty string alike as no text.
 */
namespace Doodle
{
    public class DoodleUtils
    {
        public static bool isNull(string text)
        {
            return string.IsNullOrEmpty(text);
        }
    }
}

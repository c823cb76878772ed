namespace Birdie;

public static class Extensions
{
    // Puts the char in front, so the newest key stands at index 0.
    public static string Prepend(this string text, char c)
    {
        return c + text;
    }
}

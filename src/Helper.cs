/*
 * Console output helpers. SlowPrint writes text one character at a time, with a pause after each
 * and an optional blinking caret. ClearRow blanks the cursor's row. PrintArt picks one of two
 * strings by the clock and writes it through SlowPrint in dark blue, then switches the colour to
 * magenta.
 */
namespace Birdie;

public static class Helper
{
    public static async Task SlowPrint(string text, int delay = 50, bool showCarret = true)
    {
        foreach (var c in text)
        {
            // The caret is an underscore in even seconds and a space in odd ones, so it blinks
            // about once a second. With showCarret false nothing extra is written.
            var carret = showCarret ? (Math.Abs(DateTime.Now.Second % 2) == 0 ? "_" : " ") : "";
            Console.Write(c + carret);

            await Task.Delay(delay);
            // The caret is erased again, so the next character takes its place.
            Console.Write(showCarret ? "\b \b" : "");
        }
    }

    public static void ClearRow()
    {
        // The row is saved first because writing the spaces moves the cursor.
        var currentLineCursor = Console.CursorTop;
        Console.SetCursorPosition(0, Console.CursorTop);
        Console.Write(new string(' ', Console.WindowWidth));
        Console.SetCursorPosition(0, currentLineCursor);
    }
    public static async Task PrintArt()
    {
        Console.ForegroundColor = ConsoleColor.DarkBlue;
        await Task.Delay(250);
        var art = DateTime.Now.Second % 2 == 0
            ? @"
            _.--~~'~~--._         __
         _-'~  _.-~~-._ ~'-_    //|___n___
      <~> .-'~   .    ~-. '-.//  '   \   ~]]
       ~-({   {   <~>    }   )}   _______\\
          '-`._  '  _.' _.-'.-~~~~ (    /
             / ~~-.   .-~~ \\\\      \   |
            /             _\\/
           /           .-~ | |
      ~  ~   ~          ~  (_/ ~  ~   ~
___________________________________________"
            : "\"__________";
        await SlowPrint(art, 15);
        // Magenta restores the colour that Program.Run uses for its text.
        Console.ForegroundColor = ConsoleColor.Magenta;
    }
}

/*
 * Runs a short interactive console script. It reads a name key by key and redraws it on one row,
 * then prints timed messages and art through Helper. It ends by naming the key pressed to exit.
 */
namespace Birdie;

public class Program
{
    public static async Task Main(string[] args)
    {
       await Run();

    }
    public static async Task Run()
    {

        Console.ForegroundColor = ConsoleColor.Magenta;
        await Helper.SlowPrint("Write your name and press 'Enter'");
        var input = "";
        var finishied = false;
        while (!finishied)
        {
            var key = Console.ReadKey();
            switch (key.Key)
            {
                case ConsoleKey.Backspace:
                    // Backspace drops the first character of the stored string. Once the string is
                    // reversed for display, that is the rightmost character shown. An empty name
                    // stays empty.
                    input = input.Length > 0 ? input[1..] : string.Empty;
                    break;
                case ConsoleKey.Enter:
                    finishied = true;
                    break;
                case ConsoleKey.Escape:
                    // Escape ends the process at once with exit code 0, skipping the rest of the
                    // script.
                    Environment.Exit(0);
                    break;
                default:
                    input = Extensions.Prepend(input, key.KeyChar);
                    break;
            }
            Helper.ClearRow();
            // The carriage return goes back to column 0 after ClearRow, so the reversed input
            // redraws the row.
            Console.Write($"\r{string.Join("", input.Reverse())}");
        }

        Console.WriteLine();
        await Helper.SlowPrint($"Well then, {string.Join("", input.Reverse())}...");
        Console.WriteLine();

        await Helper.SlowPrint("..", 200);
        await Helper.SlowPrint("...", 200);
        await Helper.SlowPrint("..", 200);

        Console.WriteLine();
        await Helper.SlowPrint("Fuck you!");
        await Helper.PrintArt();
        Console.WriteLine();
        Console.WriteLine();

        await Helper.SlowPrint("and have a good day! :)");
        await Task.Delay(5000);
        Console.Clear();
        await Helper.SlowPrint("Press any key to exit!");
        // ReadKey echoes the pressed key, so the screen is cleared before the key is named.
        var exitKey = Console.ReadKey();
        Console.Clear();
        await Helper.SlowPrint($"Of all the keys ... you chose {exitKey.KeyChar}", showCarret: false);

        await Task.Delay(1000);

        await Helper.SlowPrint(" ...", showCarret: false);
        await Task.Delay(2000);
        await Helper.SlowPrint("    ....", showCarret: false);
        await Task.Delay(5000);

    }

  }

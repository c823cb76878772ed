/*
 * Runs the built console program end to end through tmux: each test builds a Run, sends key names
 * to it, then polls the captured pane with regular expressions until a pattern shows or a time
 * limit fails the test. Run owns one session and one exit-code file and removes both on Dispose.
 * Its constructor returns only after the name prompt appears, so keys sent later reach a waiting
 * program.
 */
using System.Diagnostics;
using System.Text.RegularExpressions;
using Xunit;

namespace Birdie.Tests;

// Each test runs the built program in its own tmux session and reads its screen.
public class ProgramTests
{
    sealed class Run : IDisposable
    {
        /// <summary>
        /// The random hex suffix keeps sessions of parallel tests apart and also names the
        /// exit-code file.
        /// </summary>
        readonly string session = "birdie-" + Guid.NewGuid().ToString("N");
        readonly string exitFile;

        public Run()
        {
            exitFile = Path.Combine(Path.GetTempPath(), session);
            // The shell line wraps paths in single quotes, and its trailing sleep 60 keeps the
            // pane alive after the program ends so Screen can still read the last output.
            var program = Path.Combine(AppContext.BaseDirectory, "Birdie.dll");
            // The exit code goes to a file, since the echo of Escape may swallow what the screen shows next.
            Tmux("new-session", "-d", "-s", session, "-x", "200", "-y", "50",
                $"dotnet '{program}'; echo $? > '{exitFile}'; sleep 60");
            WaitFor(Regex.Escape("Write your name and press 'Enter'"));
        }

        public void Keys(params string[] keys) => Tmux(["send-keys", "-t", session, .. keys]);

        public string Screen() => Tmux("capture-pane", "-p", "-t", session);

        public void WaitFor(string pattern, int seconds = 40) =>
            Until(() => Regex.IsMatch(Screen(), pattern), seconds, $"No /{pattern}/ on the screen");

        public int ExitCode(int seconds = 40)
        {
            // The file can exist before echo has filled it, so an empty read keeps polling;
            // int.Parse then accepts text such as "0\n".
            Until(() => File.Exists(exitFile) && File.ReadAllText(exitFile).Trim() != "", seconds, "The program did not end");
            return int.Parse(File.ReadAllText(exitFile));
        }

        void Until(Func<bool> done, int seconds, string failure)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                // On timeout the failure message carries the pattern and the current pane text.
                if (DateTime.Now > until)
                    Assert.Fail($"{failure}:\n{Screen()}");
                Thread.Sleep(200);
            }
        }

        public void Dispose()
        {
            Tmux("kill-session", "-t", session);
            File.Delete(exitFile);
        }

        static string Tmux(params string[] args)
        {
            var start = new ProcessStartInfo("tmux") { RedirectStandardOutput = true, RedirectStandardError = true };
            // With -L, every tmux call uses its own server socket, apart from any other tmux
            // sessions.
            foreach (var arg in (string[])["-L", "birdie-tests", .. args])
                start.ArgumentList.Add(arg);
            using var tmux = Process.Start(start)!;
            var output = tmux.StandardOutput.ReadToEnd();
            tmux.WaitForExit();
            return output;
        }
    }

    [Fact]
    public void GreetsTheNameInTypingOrderAfterBackspace()
    {
        using var run = new Run();
        // Backspace on the empty line comes first, then the stray x is erased, so only Tom should
        // remain on its line.
        run.Keys("BSpace", "Tomx", "BSpace");
        run.WaitFor(@"(?m)^Tom\s*$");
        run.Keys("Enter");
        run.WaitFor(Regex.Escape("Well then, Tom..."));
        run.WaitFor(Regex.Escape("and have a good day! :)"));
    }

    [Fact]
    public void EscapeQuitsAtOnceWithExitCodeZero()
    {
        using var run = new Run();
        run.Keys("Tom", "Escape");
        // A 5-second limit, against the default 40, checks that Escape ends the program at once.
        Assert.Equal(0, run.ExitCode(5));
        Assert.DoesNotMatch("Well", run.Screen());
    }

    [Fact]
    public void NamesTheKeyPressedToLeave()
    {
        using var run = new Run();
        run.Keys("Enter");
        run.WaitFor(Regex.Escape("Press any key to exit!"));
        run.Keys("q");
        run.WaitFor(Regex.Escape("Of all the keys ... you chose q"));
        Assert.Equal(0, run.ExitCode());
    }
}

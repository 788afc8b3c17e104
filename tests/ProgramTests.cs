/*
 * Tests two command-line programs by starting their built DLLs through dotnet as child processes,
 * then checking exit codes, captured standard output and the files left behind. Each test gets a
 * fresh temporary folder that is also the child's working directory, so relative arguments resolve
 * inside it. Dispose deletes that folder recursively.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using Xunit;

namespace Tests
{
    // Runs each built program as a user does, in a temporary folder of its own.
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each Fact, so every test gets its own empty folder.
        /// </summary>
        readonly string dir = Directory.CreateTempSubdirectory().FullName;

        public void Dispose() => Directory.Delete(dir, true);

        string In(string name) => Path.Combine(dir, name);

        (int, string) Run(string program, params string[] args)
        {
            var dll = Path.Combine(AppContext.BaseDirectory, program + ".dll");
            // The DLL path goes first, then the arguments. Only standard output is redirected, so
            // standard error is not captured.
            var start = new ProcessStartInfo("dotnet", [dll, .. args]) { WorkingDirectory = dir, RedirectStandardOutput = true };
            using var process = Process.Start(start);
            // Output is read to the end before waiting, so a child that fills the pipe cannot
            // stall the wait.
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return (process.ExitCode, output);
        }

        [Fact]
        public void DBStepExtractsWithoutOverwriting()
        {
            Directory.CreateDirectory(In("source"));
            File.WriteAllText(In("source/a.txt"), "first");
            File.WriteAllText(In("source/b.txt"), "second");
            ZipFile.CreateFromDirectory(In("source"), In("in.zip"));
            File.WriteAllText(In("log.txt"), "");

            Assert.Equal((0, ""), Run("DBStep", "in.zip", "out", "log.txt"));
            Assert.Equal("first", File.ReadAllText(In("out/a.txt")));
            Assert.Equal("second", File.ReadAllText(In("out/b.txt")));
            // The log is expected to use CRLF line ends, with the second and third arguments each
            // on a line starting with a tab and a dash.
            Assert.Equal("Arguments: \r\nin.zip\r\n\t-out\r\n\t-log.txt\r\n", File.ReadAllText(In("log.txt")));

            File.WriteAllText(In("out/a.txt"), "kept");
            Assert.Equal((1, ""), Run("DBStep", "in.zip", "out", "log.txt"));
            Assert.Equal("kept", File.ReadAllText(In("out/a.txt")));
            Assert.Contains("already exists.\r\n", File.ReadAllText(In("log.txt")));
            // Without a log argument, the same message is expected on standard output.
            Assert.Contains("already exists", Run("DBStep", "in.zip", "out").Item2);

            // The trailing quote is expected to be dropped from the folder name.
            Run("DBStep", "in.zip", "quoted\"");
            Assert.Equal("first", File.ReadAllText(In("quoted/a.txt")));

            // With only the zip argument, the program must exit 0, print nothing and create no
            // entries.
            var entries = Directory.GetFileSystemEntries(dir).Length;
            Assert.Equal((0, ""), Run("DBStep", "in.zip"));
            Assert.Equal(entries, Directory.GetFileSystemEntries(dir).Length);
        }

        [Fact]
        public void LogocontaWritesText()
        {
            File.WriteAllText(In("serial.txt"), "old text");
            Assert.Equal(0, Run("Logoconta_NSerie", "serial.txt", "ABC-123").Item1);
            Assert.Equal("ABC-123", File.ReadAllText(In("serial.txt")));
            // A path whose parent folder is missing must fail with exit code 1.
            Assert.Equal(1, Run("Logoconta_NSerie", "missing/serial.txt", "ABC-123").Item1);
        }

        [Fact]
        public void LogocontaDeletesFile()
        {
            File.WriteAllText(In("serial.txt"), "ABC-123");
            Assert.Equal(0, Run("Logoconta_NSerie", "serial.txt").Item1);
            Assert.False(File.Exists(In("serial.txt")));
            // Deleting a file that no longer exists still exits 0.
            Assert.Equal(0, Run("Logoconta_NSerie", "serial.txt").Item1);
            Directory.CreateDirectory(In("folder"));
            // A folder path gives 3, while zero or three arguments give 2.
            Assert.Equal(3, Run("Logoconta_NSerie", "folder").Item1);
            Assert.Equal(2, Run("Logoconta_NSerie").Item1);
            Assert.Equal(2, Run("Logoconta_NSerie", "a", "b", "c").Item1);
        }
    }
}

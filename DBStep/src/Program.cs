using System;
using System.IO;
using System.IO.Compression;

namespace DBStep
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                return;
            }

            var archiveLocation = args[0];
            var targetLocation = args[1];
            var logLocation = args.Length > 2 ? args[2] : "";

            if (File.Exists(logLocation))
            {
                try
                {
                    // Log failures are ignored so extraction still runs.
                    File.AppendAllText(logLocation, "Arguments: \r\n" + string.Join("\r\n\t-", args) + "\r\n");
                }
                catch {}
            }

            try
            {
                // A quoted path ending in a backslash, like "C:\out\", arrives with a stray quote;
                // stripping quotes and trailing separators restores it; a drive root keeps its own.
                archiveLocation = archiveLocation.TrimEnd('\\').Replace("\"", "");
                targetLocation = Path.TrimEndingDirectorySeparator(targetLocation).Replace("\"", "");

                // Throws when a target file already exists; nothing is overwritten.
                ZipFile.ExtractToDirectory(archiveLocation, targetLocation);
            }
            catch (Exception e)
            {
                // A failed extraction exits 1 so the caller can tell.
                Environment.ExitCode = 1;
                if (File.Exists(logLocation))
                {
                    File.AppendAllText(logLocation, e.Message + "\r\n");
                }
                else
                {
                    Console.WriteLine(e.Message);
                }
            }
        }
    }
}

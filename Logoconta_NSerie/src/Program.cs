/*
 * Writes or deletes a file according to the argument count. With two arguments, the second is
 * written as the text of the file named by the first, using the system default encoding. With one,
 * that file is deleted. Other counts return 2.
 */
using System.IO;
using System.Text;

namespace Logoconta_NSerie
{
    class Program
    {
        static int Main(string[] args)
        {
            string input;
            string input_codificacao;
            int errorlevel;

            if (args != null && args.Length == 2)
            {
                input = args[0];
                input_codificacao = args[1];
                try
                {
                    // Creates the file or replaces its contents; any failure returns 1.
                    File.WriteAllText(input, input_codificacao, Encoding.Default);
                    errorlevel = 0;
                }
                catch
                {
                    errorlevel = 1;
                }
            }
            else if (args != null && args.Length == 1)
            {
                string input_delete = args[0];

                try
                {
                    // A missing file is not an error here, but other failures return 3.
                    File.Delete(input_delete);
                    errorlevel = 0;
                }
                catch
                {
                    errorlevel = 3;
                }
            }
            else
            {
                return 2;
            }
            return errorlevel;
        }
    }
}

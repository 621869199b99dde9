/*
 * Loads a part's page into a Host that writes to a private StringWriter, and turns the host's
 * printed output into return values. Do clears the writer before each batch, Show parses one
 * printed line, and Find reads elements straight from the loaded page.
 */
using System;
using System.IO;
using System.Windows;

namespace Tests
{
    /// <summary>
    /// A part's src/Page.xaml loaded in the host and driven with the host's commands.
    /// </summary>
    class Part
    {
        /// <summary>
        /// FindRoot finds this once per process, and all parts share it.
        /// </summary>
        public static readonly string Root = FindRoot();
        readonly StringWriter output = new StringWriter();
        public readonly Host Host;

        public Part(string folder)
        {
            Host = new Host(Path.Combine(Root, folder, "src", "Page.xaml"), output);
        }

        /// <summary>
        /// Runs the commands and returns what they printed.
        /// </summary>
        public string Do(params string[] commands)
        {
            // Clearing the writer first makes the result hold only these commands' output.
            output.GetStringBuilder().Clear();
            foreach (string command in commands)
                Host.Run(command);
            return output.ToString();
        }

        public string Show(string name, string property)
        {
            string line = Do("show " + name + " " + property).TrimEnd();
            // Keeps the text after the first '=', so "x=a=b" yields "a=b". With no '=', IndexOf
            // gives -1 and the whole trimmed line is returned.
            return line.Substring(line.IndexOf('=') + 1);
        }

        public T Find<T>(string name)
        {
            return (T)Host.Page.FindName(name);
        }

        static string FindRoot()
        {
            string dir = AppContext.BaseDirectory;
            // Walks up from the test binaries to the folder holding Parts.slnx. With no such
            // ancestor, GetDirectoryName ends at null and Path.Combine throws.
            while (!File.Exists(Path.Combine(dir, "Parts.slnx")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }
}

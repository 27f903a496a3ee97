using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Acad_command;
using Autodesk.AutoCAD;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Acad_command.Tests
{
    /// <summary>
    /// Runs the host with the plug-in on a drawing as a user does: commands and selections come from
    /// standard input, and each step acts on the top open form from the WinForms message loop.
    /// </summary>
    static class Acad
    {
        /// <summary>
        /// A null drawing starts the host with no document open.
        /// </summary>
        public static string Run(string drawing, string input, params Action<Form>[] steps)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, drawing);
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            int next = 0, idle = 0;
            Form last = null;
            using (var timer = new Timer { Interval = 50 })
            {
                // One step acts on each form as it opens; a form still open when the steps are done
                // is closed after a while, so that a broken job fails rather than hangs.
                timer.Tick += (s, e) =>
                {
                    if (Application.OpenForms.Count == 0) return;
                    Form top = Application.OpenForms[Application.OpenForms.Count - 1];
                    // The step runs after the tick, so that the timer ticks on in a message box it opens.
                    if (next < steps.Length && top != last) top.BeginInvoke(steps[next++], last = top);
                    else if (next == steps.Length && ++idle > 40) top.Close();
                };
                timer.Start();
                try
                {
                    string plugIn = typeof(Cad_CMD).Assembly.Location;
                    Host.Main(drawing == null ? new[] { plugIn } : new[] { plugIn, file });
                }
                finally
                {
                    Console.SetOut(console);
                }
            }
            return output.ToString();
        }

        public static T Get<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public static void Click(Form form, string name)
        {
            Get<Button>(form, name).PerformClick();
        }

        public static void SelectAndConvert(Form form)
        {
            Click(form, "btSelect");
            Click(form, "btOK");
        }

        public static void Pick(Form form, string name, string item)
        {
            Get<ComboBox>(form, name).SelectedItem = item;
        }

        /// <summary>
        /// The text of a message box, as Mono's WinForms keeps it.
        /// </summary>
        public static string Message(Form box)
        {
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }
    }
}

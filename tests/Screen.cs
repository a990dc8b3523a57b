using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives modal windows: each timer tick answers a message box (its text is kept in Boxes) or
    /// hands the window that the next step names to that step.
    /// </summary>
    static class Screen
    {
        public static List<string> Boxes = new List<string>();

        /// <summary>The answer given to message boxes; None closes them.</summary>
        public static DialogResult Answer = DialogResult.None;

        public class Step
        {
            public string Form;
            public Action<Form> Act;
        }

        /// <summary>A step done on the open window of that name.</summary>
        public static Step On(string form, Action<Form> act)
        {
            return new Step { Form = form, Act = act };
        }

        public static void Run(Action show, params Step[] steps)
        {
            Queue<Step> queue = new Queue<Step>(steps);
            List<Timer> timers = new List<Timer>();
            EventHandler tick = null;
            Func<Timer> start = () =>
            {
                Timer t = new Timer { Interval = 100 };
                t.Tick += tick;
                timers.Add(t);
                t.Start();
                return t;
            };
            DateTime deadline = DateTime.Now.AddSeconds(20);
            tick = (s, e) =>
            {
                if (DateTime.Now > deadline) // a window no step expects: close them all
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible).Reverse().ToList())
                    {
                        Boxes.Add("left open: " + f.Name);
                        f.Close();
                    }
                    return;
                }
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
                if (top != null)
                {
                    FieldInfo text = top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Boxes.Add(text == null ? top.Text : Convert.ToString(text.GetValue(top)));
                    if (Answer == DialogResult.None) top.Close();
                    else top.DialogResult = Answer;
                    return;
                }
                if (queue.Count == 0) return;
                top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Name == queue.Peek().Form);
                if (top == null) return;
                // A step may open a modal window; a new timer keeps ticking in its loop.
                Timer self = (Timer)s;
                self.Stop();
                Timer inner = start();
                try { queue.Dequeue().Act(top); }
                finally { inner.Stop(); self.Start(); }
            };
            start();
            try { show(); }
            finally
            {
                foreach (Timer t in timers) { t.Stop(); t.Dispose(); }
                Answer = DialogResult.None;
            }
        }

        public static T Get<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(form);
        }

        public static void Click(Form form, string button)
        {
            Get<Button>(form, button).PerformClick();
        }

        static HashSet<string> read = new HashSet<string>();

        /// <summary>The text of the first PDF the PDF printer wrote since then, and that no test read, by pdftotext.</summary>
        public static string Printed(DateTime since)
        {
            // cups-pdf writes to ~/PDF, or to its spool folder for root's jobs
            string[] folders = { Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF"), "/var/spool/cups-pdf/ANONYMOUS" };
            string pdf = null;
            for (int i = 0; i < 100 && pdf == null; i++, System.Threading.Thread.Sleep(200))
                pdf = folders.Where(Directory.Exists).SelectMany(d => Directory.GetFiles(d, "*.pdf")).FirstOrDefault(p => File.GetLastWriteTime(p) >= since && !read.Contains(p));
            Assert.NotNull(pdf);
            read.Add(pdf);
            System.Threading.Thread.Sleep(500);
            Process text = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + pdf + "\" -") { RedirectStandardOutput = true, UseShellExecute = false });
            string page = text.StandardOutput.ReadToEnd();
            text.WaitForExit();
            return page;
        }
    }
}

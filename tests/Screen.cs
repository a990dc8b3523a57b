using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives modal windows: each timer tick closes a message box (its text is kept in Boxes) or
    /// hands the top window to the next step.
    /// </summary>
    static class Screen
    {
        public static List<string> Boxes = new List<string>();

        public static void Run(Action show, params Action<Form>[] steps)
        {
            Queue<Action<Form>> queue = new Queue<Action<Form>>(steps);
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                if (top == null) return;
                timer.Stop();
                if (top.GetType().Name == "MessageBoxForm")
                {
                    FieldInfo text = top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Boxes.Add(text == null ? top.Text : Convert.ToString(text.GetValue(top)));
                    top.Close();
                }
                else if (queue.Count > 0)
                    queue.Dequeue()(top);
                timer.Start();
            };
            timer.Start();
            try { show(); }
            finally { timer.Stop(); timer.Dispose(); }
        }

        public static T Get<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(form);
        }

        public static void Click(Form form, string button)
        {
            Get<Button>(form, button).PerformClick();
        }
    }
}

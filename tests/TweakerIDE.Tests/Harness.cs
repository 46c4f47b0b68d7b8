using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

// The program works in its current directory and the registry, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TweakerIDE.Tests
{
    /// <summary>
    /// Runs the program's window in a fresh current folder on an STA thread of its own, answers
    /// its message boxes, and drives it with steps from a timer on that thread, as a user would
    /// between two clicks. The folder and the registry keys the run made are removed afterwards.
    /// </summary>
    class Harness : IDisposable
    {
        public const string TestKey = @"HKEY_CURRENT_USER\Software\TweakerIDETest";
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public readonly string Folder;
        // The texts of the message boxes shown, in order.
        public readonly List<string> Shown = new List<string>();
        DateTime lastAnswer;
        // Which button answers a message box; a box without that button gets its first one. The
        // default agrees to licences and says No to the rest: web pages, restore points, saving.
        public Func<string, string> Answer = text => text.Contains("License Agreement") ? "Yes" : "No";

        public Harness()
        {
            Folder = Path.Combine(Path.GetTempPath(), "tweakeride-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "regedit.exe"), Path.Combine(Folder, "regedit.exe"));
            Directory.SetCurrentDirectory(Folder);
        }

        public void Dispose()
        {
            if (File.Exists("Controls.xml"))
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\RegDevelop\Default\" + Form0().ProgramGuid, false);
            }
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\RegDevelop\Default\View", false);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\TweakerIDETest", false);
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Directory.Delete(Folder, true);
        }

        /// <summary>
        /// A Controls.xml made by the program's own template, with Build set as given.
        /// </summary>
        public void Template(bool build)
        {
            new SavetoXML().CreateTemplate();
            SavetoXML form = Form0();
            form.Build = build;
            form.EditValue("Controls.xml", "Build");
        }

        /// <summary>
        /// Adds a control record as the designer does, with a default size, after set fills it.
        /// </summary>
        public static void Add(string type, string id, int x, int y, Action<SavetoXML> set)
        {
            SavetoXML record = new SavetoXML();
            record.strID = id;
            record.strName = id;
            record.LocationX = x;
            record.LocationY = y;
            record.Width = 100;
            record.Height = 25;
            record.FilePath = "";
            record.WindowStyle = "Normal";
            record.cbType1 = "String";
            record.deleteUncheckedValue = "False";
            if (set != null) set(record);
            record.AddNewItem("Controls.xml", type);
        }

        public static SavetoXML Form0()
        {
            return Record("Form0");
        }

        public static SavetoXML Record(string id)
        {
            SavetoXML record = new SavetoXML();
            record.Info("Controls.xml", id);
            return record;
        }

        /// <summary>
        /// Starts the window as Program does and runs each step on a timer tick once no message
        /// box is open, a step again on the next tick while it returns false. Then it closes the
        /// window and waits for the start to return. Message boxes are answered by a second
        /// timer, which also ticks while a step waits for a box it opened.
        /// </summary>
        public void Run(Action start, params Func<Form1, bool>[] steps)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                int next = 0;
                bool busy = false;
                System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer();
                System.Windows.Forms.Timer step = new System.Windows.Forms.Timer();
                Action<Exception> fail = ex =>
                {
                    error = error ?? ex;
                    answer.Stop();
                    step.Stop();
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
                    Application.ExitThread();
                };
                answer.Interval = 100;
                answer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
                    if (box != null) Reply(box);
                };
                step.Interval = 150;
                step.Tick += (s, e) =>
                {
                    try
                    {
                        // A tick right after an answer may still run inside that box's loop, in the
                        // middle of the code that showed it.
                        if (Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "MessageBoxForm")) return;
                        if (DateTime.Now - lastAnswer < TimeSpan.FromMilliseconds(400)) return;
                        Form1 main = Application.OpenForms.OfType<Form1>().FirstOrDefault(f => f.Visible);
                        if (main == null || busy) return;
                        busy = true;
                        if (next < steps.Length)
                        {
                            if (steps[next](main)) next++;
                        }
                        else
                        {
                            step.Stop();
                            main.Close();
                        }
                        busy = false;
                    }
                    catch (Exception ex)
                    {
                        fail(ex);
                    }
                };
                Application.ThreadException += (s, e) => fail(e.Exception);
                answer.Start();
                step.Start();
                try
                {
                    start();
                }
                catch (Exception ex)
                {
                    error = error ?? ex;
                }
                answer.Dispose();
                step.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Assert.True(thread.Join(120000), "the window did not close; message boxes shown: " + string.Join(" | ", Shown));
            if (error is TargetInvocationException) error = error.InnerException;
            if (error != null) throw new Exception("failed in the window: " + error.Message, error);
        }

        /// <summary>
        /// Runs a Form1 as Program.Main does, on a Controls.xml that is already there.
        /// </summary>
        public void RunForm(params Func<Form1, bool>[] steps)
        {
            Run(() => Application.Run(new Form1()), steps);
        }

        void Reply(Form box)
        {
            string text = (string)box.GetType().GetField("msgbox_text", Any).GetValue(box);
            Shown.Add(text);
            lastAnswer = DateTime.Now;
            Button[] buttons = ((Button[])box.GetType().GetField("buttons", Any).GetValue(box)).Where(b => b != null).ToArray();
            string wanted = Answer(text);
            (buttons.FirstOrDefault(b => b.Text.Replace("&", "") == wanted) ?? buttons[0]).PerformClick();
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, Any).GetValue(target);
        }

        public static object Call(object target, string method, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethods(Any).Single(x => x.Name == method && x.GetParameters().Length == args.Length);
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// A key as the window gets it, through ProcessCmdKey.
        /// </summary>
        public static void Key(Form1 main, Keys key)
        {
            Message msg = new Message();
            Call(main, "ProcessCmdKey", msg, key);
        }

        /// <summary>
        /// A press, a move by (dx, dy) and a release on a control of the page, as its mouse
        /// handlers get them.
        /// </summary>
        public static void Drag(Form1 main, Control ctrl, int dx, int dy)
        {
            Call(main, "AllControls_MouseDown", ctrl, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Call(main, "AllControls_MouseMove", ctrl, new MouseEventArgs(MouseButtons.Left, 0, 5 + dx, 5 + dy, 0));
            Call(main, "AllControls_MouseUp", ctrl, new MouseEventArgs(MouseButtons.Left, 1, 5 + dx, 5 + dy, 0));
        }

        /// <summary>
        /// The real pointer on the virtual display, for what only a held mouse button can do:
        /// xdotool presses at from, moves in steps to to and releases there. It runs beside the
        /// window's thread, which has to keep handling the events.
        /// </summary>
        public static Process Pointer(Point from, Point to)
        {
            string moves = "";
            for (int i = 1; i <= 10; i++)
            {
                moves += " mousemove " + (from.X + (to.X - from.X) * i / 10) + " " + (from.Y + (to.Y - from.Y) * i / 10) + " sleep 0.05";
            }
            return Process.Start("xdotool", "mousemove " + from.X + " " + from.Y + " sleep 0.3 mousedown 1 sleep 0.3" + moves + " sleep 0.3 mouseup 1");
        }

        public static object Value(string name)
        {
            return Registry.GetValue(TestKey, name, null);
        }
    }
}

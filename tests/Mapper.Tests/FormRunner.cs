/*
 * Runs Form1 under a real message loop and hands it to a test job from its Shown event, while a 50
 * ms timer polls Application.OpenForms for other visible forms. Each such form goes once to the
 * optional handler; then, if its type has a private msgbox_text field, its text is recorded and
 * the form closed. The first exception from the job or a handler is kept and rethrown after
 * Application.Run returns, so failed asserts inside callbacks still fail the test. Parallel tests
 * are disabled for the assembly, since OpenForms is shared by the whole process.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mapper.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.ExceptionServices;
    using System.Windows.Forms;

    /// <summary>
    /// Runs Form1 as Program does and hands it to the test once shown. Every dialog it opens goes to
    /// the test's handler; message boxes are then read and closed.
    /// </summary>
    static class FormRunner
    {
        public static readonly string Home = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/RouteMapper/";
        public static readonly string Gurobi = Path.GetFullPath("../../../../../stubs/gurobi_cl");

        public static List<string> Run(Action<Form1> job, Action<Form> dialog = null)
        {
            var messages = new List<string>();
            var handled = new HashSet<Form>();
            ExceptionDispatchInfo error = null;
            var form = new Form1();
            // A Windows Forms timer ticks on the UI thread, also inside the modal loop of a dialog
            // the job opened, so dialogs are served while the job's call is still blocked.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Copied first because closing a form changes OpenForms during the loop.
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Add returns false for a form seen before, so a dialog still open on later
                    // ticks is handled only once.
                    if (open == form || !open.Visible || !handled.Add(open)) continue;
                    try
                    {
                        dialog?.Invoke(open);
                    }
                    catch (Exception ex)
                    {
                        error = error ?? ExceptionDispatchInfo.Capture(ex);
                        // Closing the failed dialog lets the job's modal call return instead of
                        // hanging.
                        open.Close();
                    }
                    FieldInfo text = open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text == null) continue;
                    messages.Add((string)text.GetValue(open));
                    open.Close();
                }
            };
            form.Shown += (s, e) =>
            {
                timer.Start();
                try
                {
                    job(form);
                }
                catch (Exception ex)
                {
                    // Caught here so the form still closes and Application.Run returns before the
                    // error is rethrown.
                    error = error ?? ExceptionDispatchInfo.Capture(ex);
                }
                timer.Stop();
                form.Close();
            };
            Application.Run(form);
            timer.Dispose();
            error?.Throw();
            return messages;
        }

        public static T Get<T>(Form1 form, string name)
        {
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        public static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>Fills the settings dialog as a user does and accepts it.</summary>
        public static void FillSettings(Form dialog, string gurobi, int cores)
        {
            if (!(dialog is Settings)) return;
            dialog.Controls.OfType<TextBox>().Single().Text = gurobi;
            dialog.Controls.OfType<NumericUpDown>().Single().Value = cores;
            dialog.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
        }

        public static (double, double) Point(MapWinGIS.Shape shape, int index)
        {
            double x = 0, y = 0;
            shape.get_XY(index, ref x, ref y);
            return (x, y);
        }
    }
}

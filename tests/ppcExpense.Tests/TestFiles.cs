using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Utils;
using Xunit;

// The tests share the data files beside Utils.dll and the program's forms, so they run one by one.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ppcExpense.Tests
{
    /// <summary>
    /// The data files and the private parts of the forms, as the tests reach them.
    /// </summary>
    internal static class TestFiles
    {
        /// <summary>
        /// A fresh settings.xml, no repository.csv and no errors.txt, read into Logic.Cache as the
        /// start does.
        /// </summary>
        public static void Reset()
        {
            File.Copy(Path.Combine(FileSystem.AppFolderPath, "settings.default.xml"), FileSystem.SettingsPath, true);
            File.Delete(FileSystem.RepositoryPath);
            File.Delete(FileSystem.LogPath);
            Program.LoadCache();
        }

        /// <summary>
        /// Writes data lines: date, type, subtype, amount, notes.
        /// </summary>
        public static void WriteRepository(params string[] records)
        {
            File.WriteAllLines(FileSystem.RepositoryPath, records);
        }

        public static string Record(DateTime date, string type, string subType, string amount, string notes)
        {
            return string.Join("\t", date.ToString("yyyy'-'MM'-'dd"), type, subType, amount, notes);
        }

        public static string[] ReadRepository()
        {
            return File.Exists(FileSystem.RepositoryPath) ? File.ReadAllLines(FileSystem.RepositoryPath) : new string[0];
        }

        /// <summary>
        /// The main form as Program.Main shows it.
        /// </summary>
        public static FrmMain ShowMainForm()
        {
            FrmMain main = new FrmMain();
            main.Show();
            return main;
        }

        public static void ClickType(FrmMain main, string type)
        {
            foreach (Control c in main.Controls)
            {
                if (c.Text == type)
                    ((Button)c).PerformClick();
            }
        }

        /// <summary>
        /// Main form, a type, then Report >, which resets the report.
        /// </summary>
        public static FrmReport OpenReport()
        {
            ClickType(ShowMainForm(), "Food");
            Get<Button>(FormUtils.ExpenseForm, "btnReport").PerformClick();
            return FormUtils.ReportForm;
        }

        /// <summary>
        /// Runs an action that shows a message box, and closes the box as its OK button would.
        /// </summary>
        public static void AnswerMessageBox(Action action)
        {
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        if (form.Modal)
                        {
                            timer.Stop();
                            form.Close();
                            return;
                        }
                    }
                };
                timer.Start();
                action();
            }
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        /// <summary>
        /// Calls a private handler of a form, e.g. Activated and Deactivate, which Xvfb without a
        /// window manager never raises.
        /// </summary>
        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        /// <summary>
        /// Raises a control's own protected event method, such as OnMouseDown or OnKeyPress.
        /// </summary>
        public static void Raise(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }
    }
}

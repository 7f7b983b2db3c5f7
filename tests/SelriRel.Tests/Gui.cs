using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelriRel.Tests
{
    // Drives the program's forms as a user would: dialogs answered, events raised, the message loop pumped.
    static class Gui
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    return (T)field.GetValue(target);
                }
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        // raises an event of a control or dialog through its protected On... method
        public static void Raise(object target, string onEvent, EventArgs e)
        {
            target.GetType().GetMethods(Any).First(m => m.Name == onEvent && m.GetParameters().Length == 1).Invoke(target, new object[] { e });
        }

        // the user picks a file in the dialog and presses OK
        public static void ChooseFile(object form, string dialog, string fileName)
        {
            FileDialog fileDialog = Get<FileDialog>(form, dialog);
            fileDialog.FileName = fileName;
            Raise(fileDialog, "OnFileOk", new CancelEventArgs());
        }

        public static void Pump(Func<bool> until)
        {
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!until())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Application.DoEvents();
        }

        // runs action and answers the dialog that it shows, a form whose type is named dialogType;
        // returns the dialog's texts
        public static string CloseDialog(string dialogType, Action action, DialogResult answer = DialogResult.OK)
        {
            string texts = null;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains(dialogType));
                if (dialog != null)
                {
                    timer.Stop();
                    texts = string.Join("|", dialog.GetType().GetFields(Any).Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(dialog)));
                    dialog.DialogResult = answer;
                }
            };
            timer.Start();
            action();
            timer.Stop();
            return texts;
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "selrirel-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}

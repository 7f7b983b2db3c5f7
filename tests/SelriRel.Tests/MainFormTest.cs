/*
 * Base for tests that drive the main form. Open creates and shows the form on first use and then
 * opens a file through its open dialog; the other helpers read the part table, log, parts and
 * viewers from private fields; Dispose disposes every open form so no window outlives its test.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace SelriRel.Tests
{
    // A test that runs the program from its main form, and closes every window afterwards.
    public abstract class MainFormTest : IDisposable
    {
        internal static readonly byte[] First = Enumerable.Repeat((byte)'a', 300).ToArray();
        /// <summary>
        /// multi.bin in StandardFile holds the LZMA streams of First and then Second.
        /// </summary>
        internal static readonly byte[] Second = Enumerable.Range(0, 200).Select(i => (byte)i).ToArray();
        internal SelriRel form;

        internal static byte[] StandardFile()
        {
            return Firmware.Build("DS1000Z",
                Tuple.Create("/sys/SparrowBootloader.sb", Firmware.Part(Firmware.BootImage(), false)),
                Tuple.Create("/sys/app.bin", Firmware.Part(Firmware.Lzma(Firmware.App), true)),
                Tuple.Create("/sys/multi.bin", Firmware.Part(Firmware.Lzma(First).Concat(Firmware.Lzma(Second)).ToArray(), true)));
        }

        internal SelriRel Open(string path)
        {
            if (form == null)
            {
                form = new SelriRel();
                form.Show();
                // Waits until the form is shown before its dialog event is raised.
                Gui.Pump(() => form.Visible);
            }
            Gui.ChooseFile(form, "openFileDialog1", path);
            return form;
        }

        internal Label Cell(int column, int row)
        {
            // Null when no label sits in that cell.
            return (Label)Gui.Get<TableLayoutPanel>(form, "fileTable").GetControlFromPosition(column, row);
        }

        internal static string[] LogLines()
        {
            return Gui.Get<ListBox>(SelriRel.logger, "messages").Items.Cast<string>().ToArray();
        }

        // double-clicks a name in the table and waits for the viewer to show its lines
        internal HexViewer View(string partName)
        {
            Label name = Gui.Get<TableLayoutPanel>(form, "fileTable").Controls.OfType<Label>().First(l => l.Text == partName);
            Gui.Raise(name, "OnDoubleClick", EventArgs.Empty);
            // The part keeps its viewer in visualization; Loaded waits until its list box has
            // lines.
            return Loaded(Gui.Get<HexViewer>(Part(partName), "visualization"));
        }

        internal ArchivePart Part(string name)
        {
            return Gui.Get<Archive>(form, "ourArchive").archiveParts.First(p => p.fileName == name);
        }

        internal static HexViewer Loaded(HexViewer viewer)
        {
            Gui.Pump(() => Gui.Get<ListBox>(viewer, "hexLines").Items.Count > 0);
            return viewer;
        }

        public void Dispose()
        {
            // Copied first, since disposing a form removes it from OpenForms.
            foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
            {
                open.Dispose();
            }
        }
    }
}

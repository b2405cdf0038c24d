/*
 * Checks MainForm's window setup, how its controls feed SplitOptions, and drop handling while
 * busy. The form's members are private, so Call and Control reach them by name through reflection;
 * renaming a method or field in MainForm breaks these tests only at run time.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CsvWakeru.Forms;
using CsvWakeru.Models;
using Xunit;

namespace CsvWakeru.Tests
{
    // Needs a screen: run under xvfb-run where there is none.
    public class MainFormTests
    {
        /// <summary>
        /// Finds a non-public instance method by name, invokes it and returns its result as object.
        /// </summary>
        private static object Call(MainForm form, string method, params object[] arguments)
        {
            return typeof(MainForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, arguments);
        }

        /// <summary>
        /// Reads a non-public instance field, such as a control, and casts it to T.
        /// </summary>
        private static T Control<T>(MainForm form, string name)
        {
            return (T)typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        [Fact]
        public void Start_OpensTheWindowWithItsIcon()
        {
            using (MainForm form = new MainForm())
            {
                Assert.Equal("CSVわける", form.Text);
                Assert.NotNull(form.Icon);
                // A new form starts with btnPreview disabled.
                Assert.False(Control<Button>(form, "btnPreview").Enabled);
            }
        }

        [Fact]
        public void ChoosingACsvAndTheRows_ReachTheSplitOptions()
        {
            using (MainForm form = new MainForm())
            {
                string input = Path.Combine(Path.GetTempPath(), "data.csv");
                // SetInputFile also fills txtOutput with the default data_split folder and enables
                // btnPreview.
                Call(form, "SetInputFile", input);
                // With item 3 selected, the value of numCustomRows becomes DataRowsPerFile.
                Control<ComboBox>(form, "cmbRows").SelectedIndex = 3;
                Control<NumericUpDown>(form, "numCustomRows").Value = 3;
                Control<CheckBox>(form, "chkCopyHeader").Checked = false;

                SplitOptions options = (SplitOptions)Call(form, "BuildOptions", false);

                Assert.Equal(Path.Combine(Path.GetTempPath(), "data_split"), Control<TextBox>(form, "txtOutput").Text);
                Assert.True(Control<Button>(form, "btnPreview").Enabled);
                Assert.Equal(input, options.InputFilePath);
                // The text box shows the default folder, yet BuildOptions(false) leaves
                // OutputDirectory null, so the service derives the folder itself.
                Assert.Null(options.OutputDirectory);
                Assert.Equal(3, options.DataRowsPerFile);
                Assert.False(options.CopyHeaderToEveryFile);
            }
        }

        [Fact]
        public void DroppingIsRefusedOnlyWhileBusy()
        {
            using (MainForm form = new MainForm())
            {
                // SetBusy turns AllowDrop off while busy and back on afterwards.
                Call(form, "SetBusy", true, "分割中...");
                Assert.False(form.AllowDrop);

                Call(form, "SetBusy", false, null);
                Assert.True(form.AllowDrop);
            }
        }
    }
}

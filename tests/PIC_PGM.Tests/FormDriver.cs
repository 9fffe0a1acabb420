using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PIC_PGM.Tests
    {
    // The real form, built in the output folder beside pic.xml and driven through its own controls and handlers.
    sealed class FormDriver : IDisposable
        {
        // Code (one word above the 14-bit mask), the config word and EEPROM of a PIC16F628A, and of a PIC18F452.
        public static readonly string[] Pic16Hex = { ":020000040000FA", ":080000000528FFFF0130831603", ":02400E004A3F27",
            ":10420000010002000300040005000600070008008A", ":00000001FF" };
        /// <summary>
        /// Upper address 0x0030 puts the 14 config bytes at 0x300000, and 0x00F0 puts the EEPROM
        /// bytes at 0xF00000. Each 04 record sets the upper 16 bits of the address.
        /// </summary>
        public static readonly string[] Pic18Hex = { ":020000040000FA", ":04000000EFD0F0FF4E", ":020000040030CA",
            ":0E00000000220F0E00810F000FC00F0F400FE7", ":0200000400F00A", ":040000001122334452", ":00000001FF" };

        public readonly picProg Form;

        public FormDriver(string savedModel)
            {
            // Relative names such as pic.xml, settings.txt and the test HEX files resolve against
            // the output folder only after this.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // The form restores the first line of settings.txt as its model. With no file it
            // starts with no model chosen.
            if (savedModel == null) File.Delete("settings.txt");
            else File.WriteAllText("settings.txt", savedModel + Environment.NewLine);
            Form = new picProg();
            Form.Show();
            // Lets the form's load and show handlers run before a test touches its controls.
            Application.DoEvents();
            }

        public T Get<T>(string field)
            {
            // GetField gives null for a name the form lacks, so a wrong field name fails here with
            // NullReferenceException.
            return (T)typeof(picProg).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);
            }

        // Stands for a model that pic.xml does not list, such as one with no config words or more flash.
        public void Set(string field, object value)
            {
            typeof(picProg).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Form, value);
            }

        public string Text(string control)
            {
            return Get<Control>(control).Text;
            }

        public void Click(string button)
            {
            Get<Button>(button).PerformClick();
            }

        // Clicks the button, then answers each dialog that opens, topmost first, as a user would: a file dialog
        // gets fileName and its Open or Save button, a message box its OK (such as Mono's own warning that the
        // file dialog's last folder is gone). Returns the message box's text, or fileName where one is given.
        public string ClickAnswering(string button, string fileName = null)
            {
            string answer = null;
            var answered = new HashSet<Form>();
            // A Forms timer ticks on the UI thread, so it keeps firing inside the modal loop of
            // the dialog that Click opens.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
                {
                Form dialog = Application.OpenForms.Cast<Form>().Last();
                // A dialog stays open for a tick or two after it is answered; the set keeps it
                // from being answered again.
                if (dialog == Form || !answered.Add(dialog)) return;
                dialog.BeginInvoke(new MethodInvoker(delegate
                    {
                    // Only a file dialog has a DropDown-style name box. For a message box name
                    // stays null.
                    ComboBox name = dialog.Controls.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                    if (name != null) name.Text = fileName;
                    // Only Mono's message box form has msgbox_text, so other dialogs give null.
                    object text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(dialog);
                    ((Button)dialog.AcceptButton).PerformClick();
                    if (name != null && dialog.DialogResult == DialogResult.None)
                        {
                        // Mono warned that the dialog's folder is gone: go to the file's folder, then take the file.
                        name.Text = Path.GetDirectoryName(fileName);
                        ((Button)dialog.AcceptButton).PerformClick();
                        name.Text = fileName;
                        ((Button)dialog.AcceptButton).PerformClick();
                        }
                    // A message box that comes up while a file is expected leaves answer unset, so
                    // the wait goes on until the file dialog closes.
                    if (text == null || fileName == null) answer = (string)text ?? fileName;
                    }));
                };
            timer.Start();
            try
                {
                Click(button);
                // A click that opens no dialog fails here after the 60-second wait.
                WaitFor(() => answer != null);
                }
            finally
                {
                // Disposed even when the wait fails, so it cannot answer dialogs in later steps.
                timer.Dispose();
                }
            return answer;
            }

        public void LoadHex(string file, string[] lines)
            {
            File.WriteAllLines(file, lines);
            ClickAnswering("LoadBTN", Path.GetFullPath(file));
            }

        public void WaitFor(Func<bool> done)
            {
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!done())
                {
                Assert.True(DateTime.Now < end, "timed out");
                // Keeps the message loop turning, so port answers handed to the UI thread get
                // handled while the test waits.
                Application.DoEvents();
                Thread.Sleep(1);
                }
            }

        public void Dispose()
            {
            // OpenBTN toggles the port. Closing it here lets the next test open COM1 again.
            if (Get<bool>("isOpen")) Click("OpenBTN");
            Form.Close();
            Application.DoEvents();
            }
        }
    }

/*
 * Runs each programmer job the way a user would, on a form connected to COM1, whose frames the
 * Programmer class answers: a chip that starts all 0xFF, reports ID 0x1066 and returns whatever
 * was written to it. Jobs run through the port and finish later, so each test clicks a button and
 * then waits, through FormDriver.WaitFor, for a console message or a filled box that the job sets
 * last. Write, then Read, then Verify or Save run in turn on the same form, so each read checks
 * data that an earlier write put into the chip.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace PIC_PGM.Tests
    {
    // The jobs that talk to the programmer, through the stand-in port COM1 (stubs/), as a user runs them.
    public class ProgrammerTests
        {
        /// <summary>
        /// Opens COM1 with the given model saved. FormDriver.Dispose later clicks OpenBTN again to
        /// close the port while isOpen is still set.
        /// </summary>
        static FormDriver Connected(string model)
            {
            var app = new FormDriver(model);
            app.Get<ComboBox>("PortCB").Text = "COM1";
            app.Click("OpenBTN");
            return app;
            }

        /// <summary>
        /// The programmer sends the config words in the last frame of a read. An emptied config box
        /// that fills again therefore marks the end of the whole read. Models with seven config
        /// words pass Conf7TB, the last of those boxes.
        /// </summary>
        static void Read(FormDriver app, string lastConfigBox = "Conf1TB")
            {
            app.Get<TextBox>(lastConfigBox).Text = "";
            app.Click("ReadBTN");
            app.WaitFor(() => app.Text(lastConfigBox) != "");
            }

        static void Write(FormDriver app)
            {
            app.Click("WriteBTN");
            // Waits for the config-write message, which this helper takes as the end of the whole
            // write.
            app.WaitFor(() => app.Text("ConsoleTB") == "Запись conf завершена");
            }

        [Fact]
        public void Port_ScanOpenCloseAndWrongName()
            {
            using (var app = new FormDriver("PIC16F628A"))
                {
                ComboBox ports = app.Get<ComboBox>("PortCB");
                // Clearing the list first means COM1 can only come from the scan.
                ports.Items.Clear();
                app.Click("ScanBTN");
                Assert.Equal(new[] { "COM1" }, ports.Items.Cast<string>());

                ports.Text = "COM1";
                app.Click("OpenBTN");
                Assert.Equal("Close", app.Text("OpenBTN"));
                Assert.Equal("COM порт открыт", app.Text("ConsoleTB"));
                app.Click("OpenBTN");
                Assert.Equal("Open", app.Text("OpenBTN"));
                Assert.Equal("COM порт закрыт", app.Text("ConsoleTB"));

                ports.Text = "COM7";
                // COM7 fails to open; ClickAnswering presses OK on the error box and returns its
                // text.
                Assert.Equal("Ошибка открытия COM порта", app.ClickAnswering("OpenBTN"));
                Assert.Equal("Open", app.Text("OpenBTN"));

                // However often it is opened, one handler reads the frames.
                ports.Text = "COM1";
                app.Click("OpenBTN");
                object port = app.Get<object>("port");
                // A field-like event keeps its handlers in a private field of the same name. One
                // entry in its invocation list shows that the earlier opens left no extra
                // subscriptions.
                var handlers = (Delegate)port.GetType().GetField("DataReceived", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(port);
                Assert.Single(handlers.GetInvocationList());
                }
            }

        [Fact]
        public void Check_FindsTheProgrammer()
            {
            using (var app = Connected("PIC16F628A"))
                {
                app.Click("CheckBTN");
                app.WaitFor(() => app.Text("ConsoleTB") == "Программатор подключен");
                }
            }

        [Fact]
        public void GetId_ShowsTheIdAndWarnsOfAnotherChip()
            {
            using (var app = Connected("PIC16F628A"))
                {
                app.Click("IdBTN");
                app.WaitFor(() => app.Text("ChipIdTB") == "0x1066");
                }
            // The programmer always answers ID 0x1066, so with PIC12F629 saved the IDs do not
            // match. The form raises a warning box and still shows the ID.
            using (var app = Connected("PIC12F629"))
                {
                Assert.StartsWith("Внимание!", app.ClickAnswering("IdBTN"));
                Assert.Equal("0x1066", app.Text("ChipIdTB"));
                }
            }

        [Fact]
        public void Read_ShowsABlankChip()
            {
            using (var app = Connected("PIC16F628A"))
                {
                Read(app);
                Assert.Equal("Чтение завершено", app.Text("ConsoleTB"));
                // Rows hold 16 bytes, so 0000FF0 is the code row at byte 4080 and 0000070 the
                // EEPROM row at byte 112. The chip's unwritten 0xFF comes back as FF FF.
                Assert.Contains("0000FF0  FF FF FF FF FF FF FF FF FF FF FF FF FF FF FF FF", app.Text("CodeTB"));
                Assert.Contains("0000070  FF FF FF FF FF FF FF FF FF FF FF FF FF FF FF FF", app.Text("EepromTB"));
                Assert.Equal("FFFF", app.Text("Conf1TB"));
                }
            }

        [Fact]
        public void WriteThenVerify_FindsNoErrorsAndCountsDifferences()
            {
            using (var app = Connected("PIC16F628A"))
                {
                // Verify with nothing read yet is refused during the click itself.
                app.Click("VerifyBTN");
                Assert.Equal("Нечего сравнивать(((", app.Text("ConsoleTB"));

                app.LoadHex("write.hex", FormDriver.Pic16Hex);
                Write(app);
                Read(app);
                // The HEX gives the config word as bytes 4A 3F, low byte first. The programmer
                // stores them in that order and sends the word back high byte first, so the box
                // shows 3F4A.
                Assert.Equal("3F4A", app.Text("Conf1TB"));
                app.Click("VerifyBTN");
                Assert.Contains("Ошибок CODE нет", app.Text("ConsoleTB"));
                Assert.Contains("Ошибок DATA нет", app.Text("ConsoleTB"));

                Read(app);
                // Against Pic16Hex, this file changes the first code word (05 to 06), the fourth
                // word (83 16 to 83 17) and the first EEPROM byte (01 to 09). Verify therefore
                // reports 2 code differences and 1 data difference.
                app.LoadHex("other.hex", new[] { ":080000000628FFFF0130831701", ":104200000900020003000400050006000700080082", ":00000001FF" });
                app.Click("VerifyBTN");
                Assert.Contains("2 ошибок CODE", app.Text("ConsoleTB"));
                Assert.Contains("1 ошибок DATA", app.Text("ConsoleTB"));
                }
            }

        [Fact]
        public void Erase_LeavesABlankChip()
            {
            using (var app = Connected("PIC16F628A"))
                {
                app.LoadHex("erase.hex", FormDriver.Pic16Hex);
                Write(app);
                // EraseBTN makes the programmer reset its flash and EEPROM to 0xFF, so the read
                // that follows shows the written data gone.
                app.Click("EraseBTN");
                app.WaitFor(() => app.Text("ConsoleTB") == "Стирание завершено");
                Read(app);
                Assert.Contains("0000000  FF FF FF FF", app.Text("CodeTB"));
                Assert.Contains("0000000  FF FF FF FF", app.Text("EepromTB"));
                }
            }

        [Fact]
        public void ConfigWords_WrittenComeBack()
            {
            using (var app = Connected("PIC18F452"))
                {
                string[] boxes = { "Conf1TB", "Conf2TB", "Conf3TB", "Conf4TB", "Conf5TB", "Conf6TB", "Conf7TB" };
                // The distinct values 12A0 to 12A6 show that each word comes back in its own box,
                // not merely that some value arrives.
                for (int i = 0; i < 7; i++) app.Get<TextBox>(boxes[i]).Text = "12A" + i;
                app.Click("WrConfBTN");
                app.WaitFor(() => app.Text("ConsoleTB") == "Запись conf завершена");
                foreach (string box in boxes) app.Get<TextBox>(box).Text = "";
                app.Click("RdConfBTN");
                // Conf7TB is the last box the read fills, so waiting on it covers all seven words.
                app.WaitFor(() => app.Text("Conf7TB") != "");
                Assert.Equal(new[] { "12A0", "12A1", "12A2", "12A3", "12A4", "12A5", "12A6" }, boxes.Select(app.Text));
                }
            }

        [Fact]
        public void Oscal_WrittenComesBackWhereTheChipHasIt()
            {
            // PIC12F629 has an oscal word. The programmer keeps what WrOscBTN sent, and RdOscBTN
            // puts it back into the emptied box.
            using (var app = Connected("PIC12F629"))
                {
                app.Get<TextBox>("Oscal1TB").Text = "3480";
                app.Click("WrOscBTN");
                app.WaitFor(() => app.Text("ConsoleTB") == "Запись Oscal завершена");
                app.Get<TextBox>("Oscal1TB").Text = "";
                app.Click("RdOscBTN");
                app.WaitFor(() => app.Text("Oscal1TB") == "3480");
                }
            using (var app = Connected("PIC16F628A"))
                {
                // PIC16F628A has no oscal, and the refusal is already in the console when the
                // click returns, so no wait is needed.
                app.Click("RdOscBTN");
                Assert.Equal("Нет калибровочных байт", app.Text("ConsoleTB"));
                }
            }

        [Fact]
        public void Save_WritesAHexThatLoadTakesBack()
            {
            using (var app = Connected("PIC18F452"))
                {
                // Save with nothing loaded or read is refused.
                app.Click("SaveBTN");
                Assert.Equal("Нечего сохранять(((", app.Text("ConsoleTB"));

                app.LoadHex("save18.hex", FormDriver.Pic18Hex);
                Write(app);
                Read(app, "Conf7TB");
                string[] boxes = { "CodeTB", "EepromTB", "Conf1TB", "Conf2TB", "Conf3TB", "Conf4TB", "Conf5TB", "Conf6TB", "Conf7TB" };
                // These texts, taken after a read, are what the saved file must reproduce.
                string[] read = boxes.Select(app.Text).ToArray();
                // Deleting the file first means one left by an earlier run cannot pass for this
                // save.
                File.Delete("saved.hex");
                app.ClickAnswering("SaveBTN", Path.GetFullPath("saved.hex"));
                // The boxes are emptied so that any match afterwards can only come from the loaded
                // file.
                foreach (string box in boxes) app.Get<TextBox>(box).Text = "";
                app.ClickAnswering("LoadBTN", Path.GetFullPath("saved.hex"));
                Assert.Equal(read, boxes.Select(app.Text));
                Assert.Contains("0000000  EF D0 F0 FF", read[0]);
                }
            using (var app = Connected("PIC18F452"))
                {
                // A chip with 256 KB of flash: each 64 KB above the first gets its own extended address.
                app.Set("f_size", 262144);
                // The record 020000040001 sets the upper address half to 1, so the four bytes at
                // 0x0010 land at 0x10010, and the next pair land at 0x20010. The programmer's
                // flash holds 262144 bytes, so both fit.
                app.LoadHex("big.hex", new[] { ":020000040001F9", ":040010005566778832", ":020000040002F8", ":040010001122334442", ":00000001FF" });
                Write(app);
                Read(app, "Conf7TB");
                File.Delete("saved.hex");
                app.ClickAnswering("SaveBTN", Path.GetFullPath("saved.hex"));
                app.Get<TextBox>("CodeTB").Text = "";
                app.ClickAnswering("LoadBTN", Path.GetFullPath("saved.hex"));
                Assert.Contains("0010010  55 66 77 88 FF FF", app.Text("CodeTB"));
                Assert.Contains("0020010  11 22 33 44 FF FF", app.Text("CodeTB"));
                }
            }
        }
    }

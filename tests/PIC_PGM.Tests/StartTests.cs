/*
 * Checks what the form does before any port is opened. On start it lists the models from pic.xml
 * and restores the one saved in settings.txt. Choosing a model sets its parameters and disables
 * the boxes for words it lacks. Load reads an Intel HEX into the code, EEPROM and config boxes.
 * Each test builds the form through FormDriver and reads its private fields by name.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PIC_PGM.Tests
    {
    public class StartTests
        {
        [Fact]
        public void Start_ListsModelsAndRestoresSavedOne()
            {
            using (var app = new FormDriver("PIC12F629"))
                {
                ComboBox models = app.Get<ComboBox>("ModelCB");
                // The list follows pic.xml. PIC12F629 comes from the settings.txt that FormDriver
                // wrote, and that model gives a flash size of 2048.
                Assert.Equal(new[] { "PIC16F628A", "PIC12F629", "PIC18F452" }, models.Items.Cast<string>());
                Assert.Equal("PIC12F629", models.Text);
                Assert.Equal(2048, app.Get<int>("f_size"));
                }
            }

        [Fact]
        public void SelectModel_TakesItsParametersAndDisablesBoxesItLacks()
            {
            using (var app = new FormDriver("PIC18F452"))
                {
                // Starting from PIC18F452, whose Conf2TB is enabled, shows that the new selection
                // turns that box off.
                Assert.True(app.Get<TextBox>("Conf2TB").Enabled);
                app.Get<ComboBox>("ModelCB").SelectedItem = "PIC12F629";

                Assert.Equal(12, app.Get<int>("device"));
                Assert.Equal(0x4200, app.Get<int>("ee_begin"));
                Assert.Equal(0x400E, app.Get<int>("config1"));
                Assert.Equal(0x3FF, app.Get<int>("oscal1"));
                Assert.Equal(0x3FFF, app.Get<int>("code_word"));
                // A config2 of -1 goes with a disabled Conf2TB, and later unused boxes show ---.
                Assert.Equal(-1, app.Get<int>("config2"));
                Assert.False(app.Get<TextBox>("Conf2TB").Enabled);
                Assert.Equal("---", app.Text("Conf7TB"));
                Assert.True(app.Get<TextBox>("Oscal1TB").Enabled);
                Assert.Equal("---", app.Text("Oscal2TB"));
                // The choice is saved at once as the first line of settings.txt.
                Assert.Equal("PIC12F629", File.ReadAllLines("settings.txt")[0]);
                }
            }

        [Fact]
        public void LoadHex_FillsCodeEepromAndConfig()
            {
            using (var app = new FormDriver("PIC16F628A"))
                {
                app.LoadHex("load.hex", FormDriver.Pic16Hex);

                // The HEX bytes FF FF show as FF 3F because words are cut to 14 bits, and
                // unwritten words also show as FF 3F.
                Assert.Contains("0000000  05 28 FF 3F 01 30 83 16 FF 3F FF 3F FF 3F FF 3F", app.Text("CodeTB"));
                // The EEPROM record at 0x4200 holds the words 0001, 0002 and so on; only the low
                // byte of each reaches the box.
                Assert.Contains("0000000  01 02 03 04 05 06 07 08 FF FF FF FF FF FF FF FF", app.Text("EepromTB"));
                Assert.Equal("3F4A", app.Text("Conf1TB"));
                }
            using (var app = new FormDriver("PIC16F628A"))
                {
                // A small HEX for a model with no config words still fills the whole flash.
                app.Set("config1", -1);
                app.LoadHex("small.hex", new[] { ":080000000528FFFF0130831603", ":00000001FF" });
                Assert.Contains("0000000  05 28 FF 3F 01 30 83 16", app.Text("CodeTB"));
                Assert.Contains("0000FF0  FF 3F FF 3F", app.Text("CodeTB"));
                }
            }

        [Fact]
        public void LoadHex_Pic18TakesExtendedAddressesAndByteEeprom()
            {
            using (var app = new FormDriver("PIC18F452"))
                {
                app.LoadHex("load18.hex", FormDriver.Pic18Hex);

                // PIC18 code keeps its FF bytes whole, unlike the 14-bit words of the other
                // models.
                Assert.Contains("0000000  EF D0 F0 FF FF FF", app.Text("CodeTB"));
                Assert.Contains("0000000  11 22 33 44 FF FF", app.Text("EepromTB"));
                // Config bytes come in pairs, low byte first: 00 22 gives 2200, 0F 0E gives 0E0F,
                // and the seventh pair, 40 0F, gives 0F40.
                Assert.Equal("2200", app.Text("Conf1TB"));
                Assert.Equal("0E0F", app.Text("Conf2TB"));
                Assert.Equal("0F40", app.Text("Conf7TB"));
                }
            }

        [Fact]
        public void LoadHex_RefusesOtherFilesAndWantsAModel()
            {
            using (var app = new FormDriver("PIC16F628A"))
                {
                // load.txt holds a valid end record, so the refusal does not come from its
                // records.
                app.LoadHex("load.txt", new[] { ":00000001FF" });
                Assert.StartsWith("Файл неподходящего формата", app.Text("ConsoleTB"));
                }
            // A null model deletes settings.txt, so no model is chosen. Load then stops before any
            // file dialog opens, which is why a plain Click is enough.
            using (var app = new FormDriver(null))
                {
                app.Click("LoadBTN");
                Assert.Equal("Сначала выберите модель PIC", app.Text("ConsoleTB"));
                }
            }
        }
    }

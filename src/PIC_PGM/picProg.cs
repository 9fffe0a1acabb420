/*
 * Drives a serial-attached device programmer from a Windows Forms window. The user picks a device
 * model defined in pic.xml, loads an Intel HEX file into code, EEPROM and configuration buffers,
 * and then reads, erases, writes, verifies or saves the chip contents. Button handlers build
 * framed commands in outBuf and send them through one SerialPort. Each reply arrives on the port's
 * event thread in DataReceivedHandler, which assembles one frame in inBuf and passes it to
 * frame_processor. Multi-block reads and writes are driven by those replies, which advance the
 * shared main_counter, and the model fields set by ModelCB_SelectedIndexChanged (with -1 marking
 * an absent config or calibration word) size every buffer and frame, so a model must be chosen
 * before any device command.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.IO.Ports;
using System.Xml;
using System.Threading;
using System.Drawing;

namespace PIC_PGM
    {
    public partial class picProg : Form
        {
        /// <summary>
        /// Port names from the last scan, refreshed by ScanBTN_Click.
        /// </summary>
        string[] ports;
        /// <summary>
        /// The one port shared by every handler; OpenBTN_Click configures and opens it, and it is
        /// closed again on a receive exception.
        /// </summary>
        SerialPort port = new SerialPort();
        /// <summary>
        /// Set by OpenBTN_Click after a successful Open and cleared on Close; device command
        /// buttons check it before writing.
        /// </summary>
        bool isOpen = false;
        /// <summary>
        /// Device catalog loaded from pic.xml in the constructor; xRoot is its root element, and
        /// each child with a model attribute describes one model.
        /// </summary>
        XmlDocument xdoc = new XmlDocument();
        /// <summary>
        /// Receive frame: byte 0 is the start marker 0xFE, byte 1 counts the bytes after the 3-byte
        /// header, byte 2 is the reply code and the payload starts at index 3.
        /// </summary>
        byte[] inBuf = new byte[150];
        /// <summary>
        /// Transmit frame with the same layout as inBuf, reused by every command, so bytes a
        /// command does not set keep the values of earlier frames.
        /// </summary>
        byte[] outBuf = new byte[150];
        XmlElement xRoot;
        /// <summary>
        /// Whole image parsed from the loaded HEX file, indexed by byte address and padded with
        /// 0xFF; code, EEPROM and config values are cut from it.
        /// </summary>
        byte[] common_buff;
        /// <summary>
        /// Code read back from the chip, f_size bytes, each word stored low byte first;
        /// SaveBTN_Click and VerifyBTN_Click use it.
        /// </summary>
        byte[] codeR_buf;
        /// <summary>
        /// Code to program, f_size bytes taken from common_buff at f_begin with each high byte
        /// masked by code_word.
        /// </summary>
        byte[] codeW_buf;
        /// <summary>
        /// EEPROM read back, ee_size bytes; allocated by ReadBTN_Click only when the model has
        /// EEPROM.
        /// </summary>
        byte[] dataR_buf;
        /// <summary>
        /// EEPROM to program, one byte per location, taken from common_buff at ee_begin.
        /// </summary>
        byte[] dataW_buf;
        /// <summary>
        /// Set when a full code read finishes; VerifyBTN_Click needs it and clears it after
        /// comparing.
        /// </summary>
        bool codeCompareEnable = false;
        /// <summary>
        /// Set when a full EEPROM read finishes; only checked inside the code comparison.
        /// </summary>
        bool dataCompareEnable = false;

        /// <summary>
        /// Model code from the "type" element, sent as byte 3 of most command frames; it must fit
        /// in a byte.
        /// </summary>
        int device;    
        /// <summary>
        /// Code size in bytes; read and write stages move 128 bytes per frame, and ReadBTN_Click
        /// maps it to a size code.
        /// </summary>
        int f_size;    
        /// <summary>
        /// Only its low byte is sent, in the write setup frame.
        /// </summary>
        int f_psize;    
        /// <summary>
        /// EEPROM location count; zero skips the EEPROM stage of read, write, load and save.
        /// </summary>
        int ee_size;    
        /// <summary>
        /// Byte offset in common_buff where the code image starts.
        /// </summary>
        int f_begin;    
        /// <summary>
        /// Byte offset in common_buff of the EEPROM image, parsed from a six-digit word address and
        /// doubled.
        /// </summary>
        int ee_begin;    
        /// <summary>
        /// Config1 to config7 hold byte offsets in common_buff of the configuration words, or -1
        /// when the model has none in that slot; the highest present slot number is sent as a count
        /// in config frames.
        /// </summary>
        int config1;    
        int config2;    
        int config3;    
        int config4;    
        int config5;    
        int config6;    
        int config7;    
        /// <summary>
        /// Calibration addresses as parsed, not doubled, or -1 when absent; only oscal1's low byte
        /// is sent to the device.
        /// </summary>
        int oscal1;    
        int oscal2;    
        int oscal3;
        /// <summary>
        /// Expected ID text from the model entry; only its first five characters are compared with
        /// the ID read back.
        /// </summary>
        string devId;    
        /// <summary>
        /// Sent big-endian in two bytes of the write setup frame.
        /// </summary>
        int wr_delay;    
        /// <summary>
        /// Sixteen-bit mask whose high byte is ANDed into the high byte of every code word on load.
        /// </summary>
        int code_word;    
        /// <summary>
        /// Bytes per EEPROM location in the HEX image: 1 for packed bytes, 2 when each value sits
        /// in the low byte of a word.
        /// </summary>
        int ee_type;

        /// <summary>
        /// Byte position within the current block transfer; started at 0 by the button that begins
        /// a transfer and by frame_processor when a stage ends, so only one transfer can be in
        /// progress at a time.
        /// </summary>
        int main_counter;

        /// <summary>
        /// Last path chosen in the load or save dialog.
        /// </summary>
        string filePath;
        OpenFileDialog openFile = new OpenFileDialog();
        SaveFileDialog saveFile = new SaveFileDialog();


        /// <summary>
        /// Fills the port list and the model list, then restores the last model name saved in
        /// settings.txt; a missing settings file is ignored, while pic.xml must be present in the
        /// working directory for Load to succeed.
        /// </summary>
        public picProg()
            {
            InitializeComponent();

            ports = SerialPort.GetPortNames();
            for (int i = 0; i < ports.Length; i++)
                {
                PortCB.Items.Add(ports[i]);
                }


            ModelCB.Items.Clear();
            xdoc.Load("pic.xml");
            xRoot = xdoc.DocumentElement;
            // Only root children with a model attribute become choices in ModelCB.
            foreach (XmlNode xnode in xRoot)
                {
                XmlNode attrMod = xnode.Attributes.GetNamedItem("model");
                if (attrMod != null)
                    {
                    ModelCB.Items.Add(attrMod.Value);
                    }
                }

            try
                {

                // Only the first line is used; it holds the model name written by
                // ModelCB_SelectedIndexChanged.
                StreamReader streamReader = new StreamReader("settings.txt");
                string line = streamReader.ReadLine();
                streamReader.Close();
                if (line != null) ModelCB.Text = line;

                }
            catch (Exception)
                { }
            }

        /// <summary>
        /// Parses two hex characters, data[0] as the high nibble and data[1] as the low one,
        /// accepting both cases; any other character counts as F, so "3A" gives 0x3A and "3Z" gives
        /// 0x3F. A string shorter than two characters throws on indexing.
        /// </summary>
        private static byte strToByte(string data)
            {
            byte bt = 0;
            switch (data[1])
                {
                case '0':
                    bt = 0x00;
                    break;
                case '1':
                    bt = 0x01;
                    break;
                case '2':
                    bt = 0x02;
                    break;
                case '3':
                    bt = 0x03;
                    break;
                case '4':
                    bt = 0x04;
                    break;
                case '5':
                    bt = 0x05;
                    break;
                case '6':
                    bt = 0x06;
                    break;
                case '7':
                    bt = 0x07;
                    break;
                case '8':
                    bt = 0x08;
                    break;
                case '9':
                    bt = 0x09;
                    break;
                case 'a':
                    bt = 0x0A;
                    break;
                case 'A':
                    bt = 0x0A;
                    break;
                case 'b':
                    bt = 0x0B;
                    break;
                case 'B':
                    bt = 0x0B;
                    break;
                case 'c':
                    bt = 0x0C;
                    break;
                case 'C':
                    bt = 0x0C;
                    break;
                case 'd':
                    bt = 0x0D;
                    break;
                case 'D':
                    bt = 0x0D;
                    break;
                case 'e':
                    bt = 0x0E;
                    break;
                case 'E':
                    bt = 0x0E;
                    break;
                case 'f':
                    bt = 0x0F;
                    break;
                case 'F':
                    bt = 0x0F;
                    break;
                default:
                    bt = 0x0F;
                    break;
                }
            // The high nibble is ORed onto the low nibble already held in bt.
            switch (data[0])
                {
                case '0':
                    bt |= 0x00;
                    break;
                case '1':
                    bt |= 0x10;
                    break;
                case '2':
                    bt |= 0x20;
                    break;
                case '3':
                    bt |= 0x30;
                    break;
                case '4':
                    bt |= 0x40;
                    break;
                case '5':
                    bt |= 0x50;
                    break;
                case '6':
                    bt |= 0x60;
                    break;
                case '7':
                    bt |= 0x70;
                    break;
                case '8':
                    bt |= 0x80;
                    break;
                case '9':
                    bt |= 0x90;
                    break;
                case 'a':
                    bt |= 0xA0;
                    break;
                case 'A':
                    bt |= 0xA0;
                    break;
                case 'b':
                    bt |= 0xB0;
                    break;
                case 'B':
                    bt |= 0xB0;
                    break;
                case 'c':
                    bt |= 0xC0;
                    break;
                case 'C':
                    bt |= 0xC0;
                    break;
                case 'd':
                    bt |= 0xD0;
                    break;
                case 'D':
                    bt |= 0xD0;
                    break;
                case 'e':
                    bt |= 0xE0;
                    break;
                case 'E':
                    bt |= 0xE0;
                    break;
                case 'f':
                    bt |= 0xF0;
                    break;
                case 'F':
                    bt |= 0xF0;
                    break;
                default:
                    bt |= 0xF0;
                    break;
                }
            return bt;
            }

        /// <summary>
        /// Formats a byte as two uppercase hex digits, e.g. 0x0A becomes "0A"; for valid input
        /// strToByte reverses it.
        /// </summary>
        private static string hbyteToString(byte data)
            {
            string[] hex_val = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "A", "B", "C", "D", "E", "F" };
            return hex_val[data >> 4]
                 + hex_val[data & 0x0F];
            }
        /// <summary>
        /// Renders arr as a hex dump of 16-byte rows under a column header, into CodeTB for tb 0 or
        /// EepromTB for tb 1; any other tb shows nothing. Each row reads 16 bytes, so arr.Length
        /// must be a multiple of 16. The text passes through temp.txt in the working directory,
        /// which is deleted afterwards.
        /// </summary>
        private void print_array(byte[] arr, int tb)
            {
            StreamWriter file = new StreamWriter("temp.txt");
            string line = "OFFSET   00 01 02 03 04 05 06 07 08 09 0A 0B 0C 0D 0E 0F\r\n";
            file.WriteLine(line);
            for (int i = 0; i < arr.Length; i += 0x10)
                {
                // Row offset is "0" plus six hex digits, e.g. i = 0x1230 gives "0001230".
                line = "0";
                line += hbyteToString(Convert.ToByte((i >> 16) & 0xFF));
                line += hbyteToString(Convert.ToByte((i >> 8) & 0xFF));
                line += hbyteToString(Convert.ToByte((i >> 0) & 0xFF));
                line += "  ";
                for (int j = 0; j < 0x10; j++)
                    {
                    line += hbyteToString(arr[i + j]) + " ";
                    }
                file.WriteLine(line);
                }
            file.Close();
            string text = File.ReadAllText("temp.txt");
            switch (tb)
                {
                case 0:
                    // Called both from buttons on the UI thread and from frame_processor on the
                    // serial thread, hence the InvokeRequired switch.
                    if (CodeTB.InvokeRequired) this.CodeTB.Invoke(new MethodInvoker(delegate
                    {
                        this.CodeTB.Text = text;
                    }));
                    else
                        this.CodeTB.Text = text;
                    break;
                case 1:
                    if (EepromTB.InvokeRequired) this.EepromTB.Invoke(new MethodInvoker(delegate
                    {
                        this.EepromTB.Text = text;
                    }));
                    else
                        this.EepromTB.Text = text;
                    break;
                }
            File.Delete("temp.txt");
            }

        /// <summary>
        /// SerialPort raises this on a secondary thread. It busy-waits for the 3-byte header, then
        /// for the payload length given in byte 1, and hands one complete frame to frame_processor.
        /// A header not starting with 0xFE reports an error, waits a second and discards whatever
        /// is buffered so the next frame starts clean. Any exception, including one from
        /// frame_processor, closes the port.
        /// </summary>
        private void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
            {
            try
                {
                while (port.BytesToRead < 3) ;
                // The header must be read first because its byte 1 sets how long the second wait
                // lasts.
                port.Read(inBuf, 0, 3);
                if (inBuf[0] != 0xFE)
                    {
                    ConsoleTB.Invoke(new MethodInvoker(delegate { ConsoleTB.Text = "Ошибка входящего пакета"; }));
                    Thread.Sleep(1000);
                    port.Read(inBuf, 0, port.BytesToRead);
                    return;
                    }
                while (port.BytesToRead < inBuf[1]) ;
                port.Read(inBuf, 3, inBuf[1]);
                frame_processor();
                }
            catch (Exception)
                {
                port.Close();
                }
            }


        /// <summary>
        /// Dispatches one reply on the code in inBuf[2]. It runs on the serial thread, so controls
        /// are updated through Invoke. Block transfers are chained here: each code or EEPROM block
        /// reply stores data or sends the next block and advances main_counter, so every stage
        /// depends on the device answering each frame.
        /// </summary>
        private void frame_processor()
            {
            switch (inBuf[2])
                {


                // echo resp
                case 0xCC:
                    {
                    this.ConsoleTB.Invoke(new MethodInvoker(delegate
                    {
                        this.ConsoleTB.Text = "Программатор подключен";
                    }));
                    break;
                    }

                // read id
                case 0xA0:
                    {
                    // The ID is shown as "0x" plus inBuf[3] and then inBuf[4] in hex.
                    string tmp = "0x" + hbyteToString(inBuf[3]) + hbyteToString(inBuf[4]);

                    this.ChipIdTB.Invoke(new MethodInvoker(delegate
                    {
                        this.ChipIdTB.Text = tmp;
                    }));
                    // Comparing five characters covers "0x" and three hex digits, so the last
                    // digit of the ID is ignored: a read "0x0A5F" matches a devId of "0x0A50".
                    // devId is only set once a model has been chosen.
                    if (devId.Substring(0, 5) != tmp.Substring(0, 5))
                        {
                        MessageBox.Show("Внимание!\r\nПрочитанный ID не соответствует\r\nвыбранному МК!");
                        }
                    break;
                    }
                // read code
                case 0xA1:
                    {
                    // Words arrive high byte first and are stored low byte first: inBuf[3] = 0x30
                    // and inBuf[4] = 0x12 give codeR_buf[n] = 0x12 and codeR_buf[n + 1] = 0x30.
                    // Blocks are 128 bytes, so f_size must be a multiple of 128 for the last block
                    // to fit codeR_buf.
                    for (int i = 0; i < 128; i += 2)
                        {
                        codeR_buf[main_counter + i] = inBuf[i + 4];
                        codeR_buf[main_counter + i + 1] = inBuf[i + 3];
                        }
                    main_counter += 128;
                    // More blocks follow while main_counter is below f_size; with f_size 4096 the
                    // 32nd block brings it to 4096 and ends the code part of the read.
                    if (main_counter < f_size)
                        {
                        this.ConsoleTB.Invoke(new MethodInvoker(delegate
                        { this.ConsoleTB.Text = Convert.ToString(main_counter) + " байт CODE прочитано"; }));
                        // Every block is answered with the 4-byte 0x3D frame; the device's next
                        // reply brings the code to this case again.
                        outBuf[0] = 0xFE;
                        outBuf[1] = 0x01;
                        outBuf[2] = 0x3D;
                        outBuf[3] = 0x00;
                        port.Write(outBuf, 0, 4);
                        }
                    else
                        {
                        this.ConsoleTB.Invoke(new MethodInvoker(delegate
                        { this.ConsoleTB.Text = "Чтение завершено"; }));
                        print_array(codeR_buf, 0);
                        codeCompareEnable = true;
                        // Resetting the counter lets any EEPROM blocks that follow (case 0xA9)
                        // fill dataR_buf from offset 0; the last code block is still acknowledged.
                        main_counter = 0;
                        outBuf[0] = 0xFE;
                        outBuf[1] = 0x01;
                        outBuf[2] = 0x3D;
                        outBuf[3] = 0x00;
                        port.Write(outBuf, 0, 4);
                        }
                    break;
                    }
                // erase resp
                case 0xA2:
                    {
                    this.ConsoleTB.Invoke(new MethodInvoker(delegate
                    {
                        this.ConsoleTB.Text = "Стирание завершено";
                    }));
                    break;
                    }
                // read conf resp
                case 0xA3:
                    {
                    // Present config slots take two reply bytes each in order, slot 1 at
                    // inBuf[3..4] up to slot 7 at inBuf[15..16], shown high byte first as four hex
                    // digits.
                    if (config1 != -1)
                        {
                        string tmp = hbyteToString(inBuf[3]) + hbyteToString(inBuf[4]);
                        this.Conf1TB.Invoke(new MethodInvoker(delegate
                        {
                            this.Conf1TB.Text = tmp;
                        }));
                        }
                    if (config2 != -1)
                        {
                        string tmp = hbyteToString(inBuf[5]) + hbyteToString(inBuf[6]);
                        this.Conf2TB.Invoke(new MethodInvoker(delegate
                        {
                            this.Conf2TB.Text = tmp;
                        }));
                        }
                    if (config3 != -1)
                        {
                        string tmp = hbyteToString(inBuf[7]) + hbyteToString(inBuf[8]);
                        this.Conf3TB.Invoke(new MethodInvoker(delegate
                        {
                            this.Conf3TB.Text = tmp;
                        }));
                        }
                    if (config4 != -1)
                        {
                        string tmp = hbyteToString(inBuf[9]) + hbyteToString(inBuf[10]);
                        this.Conf4TB.Invoke(new MethodInvoker(delegate
                        {
                            this.Conf4TB.Text = tmp;
                        }));
                        }
                    if (config5 != -1)
                        {
                        string tmp = hbyteToString(inBuf[11]) + hbyteToString(inBuf[12]);
                        this.Conf5TB.Invoke(new MethodInvoker(delegate
                        {
                            this.Conf5TB.Text = tmp;
                        }));
                        }
                    if (config6 != -1)
                        {
                        string tmp = hbyteToString(inBuf[13]) + hbyteToString(inBuf[14]);
                        this.Conf6TB.Invoke(new MethodInvoker(delegate
                        {
                            this.Conf6TB.Text = tmp;
                        }));
                        }
                    if (config7 != -1)
                        {
                        string tmp = hbyteToString(inBuf[15]) + hbyteToString(inBuf[16]);
                        this.Conf7TB.Invoke(new MethodInvoker(delegate
                        {
                            this.Conf7TB.Text = tmp;
                        }));
                        }
                    break;
                    }
                // write conf resp
                case 0xA4:
                    {
                    this.ConsoleTB.Invoke(new MethodInvoker(delegate
                    {
                        this.ConsoleTB.Text = "Запись conf завершена";
                    }));
                    break;
                    }
                // write code resp
                case 0xA6:
                    {
                    // Each 0xA6 reply sends the next 128 bytes of codeW_buf; WriteBTN_Click sets
                    // main_counter to 0 first, so sending starts at the beginning of the image.
                    if (main_counter < codeW_buf.Length)
                        {
                        outBuf[0] = 0xFE;
                        // Length byte 0x81 counts the model byte plus 128 data bytes, so the frame
                        // written below is 3 + 129 = 132 bytes.
                        outBuf[1] = 0x81;
                        outBuf[2] = 0xA6;
                        outBuf[3] = Convert.ToByte(device);
                        for (int i = 0; i < 128; i++) outBuf[i + 4] = codeW_buf[i + main_counter];
                        main_counter += 128;
                        this.ConsoleTB.Invoke(new MethodInvoker(delegate
                        {
                            this.ConsoleTB.Text = Convert.ToString(main_counter) + " байт записано";
                        }));
                        port.Write(outBuf, 0, 132);
                        }
                    else
                        {
                        this.ConsoleTB.Invoke(new MethodInvoker(delegate
                        {
                            this.ConsoleTB.Text = "Запись CODE завершена";
                        }));
                        // End of the code stage: the 0xAF frame with the model code, then a 100 ms
                        // pause before the next stage.
                        outBuf[0] = 0xFE;
                        outBuf[1] = 0x01;
                        outBuf[2] = 0xAF;
                        outBuf[3] = Convert.ToByte(device);
                        port.Write(outBuf, 0, 4);
                        main_counter = 0;
                        Thread.Sleep(100);
                        // With EEPROM the 0xA7 frame starts the EEPROM stage, which continues in
                        // case 0xA8; without it the config words are written here and the sequence
                        // ends.
                        if (ee_size > 0)
                            {
                            this.ConsoleTB.Invoke(new MethodInvoker(delegate
                            {
                                this.ConsoleTB.Text = "Запись CODE завершена";
                            }));
                            outBuf[0] = 0xFE;
                            outBuf[1] = 0x01;
                            outBuf[2] = 0xA7;
                            outBuf[3] = Convert.ToByte(device);
                            port.Write(outBuf, 0, 4);
                            }
                        else
                            {
                            Thread.Sleep(100);
                            if (config1 != -1)
                                {
                                // Config frame: each present slot's text box gives two bytes low
                                // byte first, slot 1 at outBuf[4..5] up to slot 7 at
                                // outBuf[16..17], and outBuf[18] ends as the highest present slot
                                // number. "3FF4" in Conf1TB gives outBuf[4] = 0xF4 and outBuf[5] =
                                // 0x3F. Every enabled box must hold four hex digits.
                                outBuf[0] = 0xFE;
                                outBuf[1] = 0x10;
                                outBuf[2] = 0xA4;
                                outBuf[3] = Convert.ToByte(device);
                                if (config1 != -1)
                                    {
                                    outBuf[4] = strToByte(Conf1TB.Text.Substring(2, 2));
                                    outBuf[5] = strToByte(Conf1TB.Text.Substring(0, 2));
                                    outBuf[18] = 0x01;
                                    }
                                if (config2 != -1)
                                    {
                                    outBuf[6] = strToByte(Conf2TB.Text.Substring(2, 2));
                                    outBuf[7] = strToByte(Conf2TB.Text.Substring(0, 2));
                                    outBuf[18] = 0x02;
                                    }
                                if (config3 != -1)
                                    {
                                    outBuf[8] = strToByte(Conf3TB.Text.Substring(2, 2));
                                    outBuf[9] = strToByte(Conf3TB.Text.Substring(0, 2));
                                    outBuf[18] = 0x03;
                                    }
                                if (config4 != -1)
                                    {
                                    outBuf[10] = strToByte(Conf4TB.Text.Substring(2, 2));
                                    outBuf[11] = strToByte(Conf4TB.Text.Substring(0, 2));
                                    outBuf[18] = 0x04;
                                    }
                                if (config5 != -1)
                                    {
                                    outBuf[12] = strToByte(Conf5TB.Text.Substring(2, 2));
                                    outBuf[13] = strToByte(Conf5TB.Text.Substring(0, 2));
                                    outBuf[18] = 0x05;
                                    }
                                if (config6 != -1)
                                    {
                                    outBuf[14] = strToByte(Conf6TB.Text.Substring(2, 2));
                                    outBuf[15] = strToByte(Conf6TB.Text.Substring(0, 2));
                                    outBuf[18] = 0x06;
                                    }
                                if (config7 != -1)
                                    {
                                    outBuf[16] = strToByte(Conf7TB.Text.Substring(2, 2));
                                    outBuf[17] = strToByte(Conf7TB.Text.Substring(0, 2));
                                    outBuf[18] = 0x07;
                                    }
                                port.Write(outBuf, 0, 19);
                                }
                            }
                        }
                    break;
                    }
                case 0xA8:
                    {
                    // Same chaining as case 0xA6 for EEPROM: 64 bytes of dataW_buf per 68-byte
                    // frame, length byte 0x41 counting the model byte plus data, so ee_size must
                    // be a multiple of 64 for the last block to stay inside dataW_buf.
                    if (main_counter < dataW_buf.Length)
                        {
                        outBuf[0] = 0xFE;
                        outBuf[1] = 0x41;
                        outBuf[2] = 0xA8;
                        outBuf[3] = Convert.ToByte(device);
                        for (int i = 0; i < 64; i++) outBuf[i + 4] = dataW_buf[i + main_counter];
                        main_counter += 64;
                        this.ConsoleTB.Invoke(new MethodInvoker(delegate
                        {
                            this.ConsoleTB.Text = Convert.ToString(main_counter) + " байт записано";
                        }));
                        port.Write(outBuf, 0, 68);
                        }
                    else
                        {
                        this.ConsoleTB.Invoke(new MethodInvoker(delegate
                        {
                            this.ConsoleTB.Text = "Запись DATA завершена";
                        }));
                        // End of the EEPROM stage: 0xAF, a 100 ms pause, then the config frame
                        // built as in case 0xA6, which finishes a write started by WriteBTN_Click.
                        outBuf[0] = 0xFE;
                        outBuf[1] = 0x01;
                        outBuf[2] = 0xAF;
                        outBuf[3] = Convert.ToByte(device);
                        port.Write(outBuf, 0, 4);
                        Thread.Sleep(100);
                        main_counter = 0;

                        if (config1 != -1)
                            {
                            outBuf[0] = 0xFE;
                            outBuf[1] = 0x10;
                            outBuf[2] = 0xA4;
                            outBuf[3] = Convert.ToByte(device);
                            if (config1 != -1)
                                {
                                outBuf[4] = strToByte(Conf1TB.Text.Substring(2, 2));
                                outBuf[5] = strToByte(Conf1TB.Text.Substring(0, 2));
                                outBuf[18] = 0x01;
                                }
                            if (config2 != -1)
                                {
                                outBuf[6] = strToByte(Conf2TB.Text.Substring(2, 2));
                                outBuf[7] = strToByte(Conf2TB.Text.Substring(0, 2));
                                outBuf[18] = 0x02;
                                }
                            if (config3 != -1)
                                {
                                outBuf[8] = strToByte(Conf3TB.Text.Substring(2, 2));
                                outBuf[9] = strToByte(Conf3TB.Text.Substring(0, 2));
                                outBuf[18] = 0x03;
                                }
                            if (config4 != -1)
                                {
                                outBuf[10] = strToByte(Conf4TB.Text.Substring(2, 2));
                                outBuf[11] = strToByte(Conf4TB.Text.Substring(0, 2));
                                outBuf[18] = 0x04;
                                }
                            if (config5 != -1)
                                {
                                outBuf[12] = strToByte(Conf5TB.Text.Substring(2, 2));
                                outBuf[13] = strToByte(Conf5TB.Text.Substring(0, 2));
                                outBuf[18] = 0x05;
                                }
                            if (config6 != -1)
                                {
                                outBuf[14] = strToByte(Conf6TB.Text.Substring(2, 2));
                                outBuf[15] = strToByte(Conf6TB.Text.Substring(0, 2));
                                outBuf[18] = 0x06;
                                }
                            if (config7 != -1)
                                {
                                outBuf[16] = strToByte(Conf7TB.Text.Substring(2, 2));
                                outBuf[17] = strToByte(Conf7TB.Text.Substring(0, 2));
                                outBuf[18] = 0x07;
                                }
                            port.Write(outBuf, 0, 19);
                            }
                        }
                    break;
                    }
                // read data resp
                case 0xA9:
                    {
                    // EEPROM bytes are copied unchanged, 64 per reply, and acknowledged with the
                    // same 0x3D frame as code blocks.
                    for (int i = 0; i < 64; i++)
                        {
                        dataR_buf[main_counter + i] = inBuf[i + 3];
                        }
                    main_counter += 64;
                    if (main_counter < ee_size)
                        {
                        this.ConsoleTB.Invoke(new MethodInvoker(delegate
                        { this.ConsoleTB.Text = Convert.ToString(main_counter) + " байт DATA прочитано"; }));
                        outBuf[0] = 0xFE;
                        outBuf[1] = 0x01;
                        outBuf[2] = 0x3D;
                        outBuf[3] = 0x00;
                        port.Write(outBuf, 0, 4);
                        }
                    else
                        {
                        this.ConsoleTB.Invoke(new MethodInvoker(delegate
                        { this.ConsoleTB.Text = "Чтение завершено"; }));
                        // main_counter is left as it is here; ReadBTN_Click resets it before the
                        // next read.
                        print_array(dataR_buf, 1);
                        dataCompareEnable = true;
                        outBuf[0] = 0xFE;
                        outBuf[1] = 0x01;
                        outBuf[2] = 0x3D;
                        outBuf[3] = 0x00;
                        port.Write(outBuf, 0, 4);
                        }
                    break;
                    }
                // empty answer
                case 0xAF:
                    {
                    // 0xAF replies need no action.
                    break;
                    }
                // read oscal answer
                case 0xAB:
                    {
                    // Calibration words come in slot order, oscal1 at inBuf[3..4] to oscal3 at
                    // inBuf[7..8], shown high byte first.
                    if (oscal1 != -1)
                        {
                        Oscal1TB.Invoke(new MethodInvoker(delegate
                        {
                            Oscal1TB.Text = hbyteToString(inBuf[3]) + hbyteToString(inBuf[4]);
                        }));
                        }
                    if (oscal2 != -1)
                        {
                        Oscal2TB.Invoke(new MethodInvoker(delegate
                        {
                            Oscal2TB.Text = hbyteToString(inBuf[5]) + hbyteToString(inBuf[6]);
                        }));
                        }
                    if (oscal3 != -1)
                        {
                        Oscal3TB.Invoke(new MethodInvoker(delegate
                        {
                            Oscal3TB.Text = hbyteToString(inBuf[7]) + hbyteToString(inBuf[8]);
                        }));
                        }
                    break;
                    }
                // write oscal answer
                case 0xAC:
                    {
                    this.ConsoleTB.Invoke(new MethodInvoker(delegate
                    {
                        this.ConsoleTB.Text = "Запись Oscal завершена";
                    }));
                    break;
                    }
                default:
                    {
                    break;
                    }
                }
            }



        /// <summary>
        /// Toggles the port. Opening applies 57600 baud, 8 data bits, no parity, one stop bit and 1
        /// s timeouts to the name in PortCB, subscribes DataReceivedHandler and clears DTR once the
        /// port is open; any failure only shows a message box and leaves isOpen false.
        /// </summary>
        private void OpenBTN_Click(object sender, EventArgs e)
            {
            string name = PortCB.Text;
            if (isOpen == false)
                {

                try
                    {
                    if (PortCB.Text == null)
                        MessageBox.Show("Не выбран номер COM порта");
                    else
                        {
                        port.PortName = name;
                        port.BaudRate = 57600;
                        port.DataBits = 8;
                        port.Parity = Parity.None;
                        port.StopBits = StopBits.One;
                        port.ReadTimeout = 1000;
                        port.WriteTimeout = 1000;
                        // Removing before adding keeps a single subscription however many times
                        // the port is reopened.
                        port.DataReceived -= new SerialDataReceivedEventHandler(DataReceivedHandler);
                        port.DataReceived += new SerialDataReceivedEventHandler(DataReceivedHandler);
                        port.Open();
                        port.DtrEnable = false;
                        isOpen = true;
                        OpenBTN.BackColor = Color.LightGreen;
                        OpenBTN.Text = "Close";
                        ConsoleTB.Text = "COM порт открыт";
                        }
                    }
                catch (Exception)
                    {
                    MessageBox.Show("Ошибка открытия COM порта");
                    }
                }
            else
                {
                // Closing keeps the DataReceived subscription; the remove-then-add on the next
                // open avoids a duplicate.
                port.Close();
                isOpen = false;
                OpenBTN.BackColor = Color.LightGray;
                OpenBTN.Text = "Open";
                ConsoleTB.Text = "COM порт закрыт";
                }
            }

        /// <summary>
        /// Rebuilds the list from the port names the system reports now.
        /// </summary>
        private void ScanBTN_Click(object sender, EventArgs e)
            {
            PortCB.Items.Clear();
            ports = SerialPort.GetPortNames();
            for (int i = 0; i < ports.Length; i++)
                {
                PortCB.Items.Add(ports[i]);
                }
            }

        /// <summary>
        /// Sends the 4-byte echo frame; the 0xCC case reports the connection. Nothing is sent or
        /// shown while the port is closed.
        /// </summary>
        private void CheckBTN_Click(object sender, EventArgs e)
            {
            if (isOpen == true)
                {
                outBuf[0] = 0xFE;
                outBuf[1] = 0x01;
                outBuf[2] = 0xCC;
                outBuf[3] = 0x00;
                port.Write(outBuf, 0, 4);
                }
            }


        /// <summary>
        /// Copies the parameters of the model named in ModelCB from pic.xml into fields and enables
        /// or disables the config and calibration boxes, then saves the name to settings.txt for
        /// the next start. Elements a model lacks keep the values left by the previously selected
        /// model.
        /// </summary>
        private void ModelCB_SelectedIndexChanged(object sender, EventArgs e)
            {

            foreach (XmlNode xnode in xRoot)
                {
                XmlNode attrMod = xnode.Attributes.GetNamedItem("model");
                if (attrMod != null)
                    {
                    if (attrMod.Value == ModelCB.Text)
                        {
                        foreach (XmlNode childnode in xnode.ChildNodes)
                            {
                            if (childnode.Name == "id")
                                {
                                devId = childnode.InnerText;
                                }
                            if (childnode.Name == "type")
                                {
                                device = Convert.ToInt32(childnode.InnerText);
                                }
                            if (childnode.Name == "f_size")
                                {
                                f_size = Convert.ToInt32(childnode.InnerText);
                                }
                            if (childnode.Name == "f_psize")
                                {
                                f_psize = Convert.ToInt32(childnode.InnerText);
                                }
                            if (childnode.Name == "ee_size")
                                {
                                ee_size = Convert.ToInt32(childnode.InnerText);
                                }
                            if (childnode.Name == "f_start")
                                {
                                f_begin = Convert.ToInt32(childnode.InnerText);
                                }
                            if (childnode.Name == "ee_start")
                                {
                                // Six hex digits read as a word address and doubled into a byte
                                // offset; a value of exactly "0" leaves ee_begin unchanged.
                                if (childnode.InnerText != "0")
                                    {
                                    string tmp = childnode.InnerText;
                                    ee_begin = (strToByte(tmp.Substring(4, 2)) | (strToByte(tmp.Substring(2, 2)) << 8) | (strToByte(tmp.Substring(0, 2)) << 16)) * 2;
                                    }
                                }

                            if (childnode.Name == "ee_type")
                                {
                                ee_type = Convert.ToInt32(childnode.InnerText);
                                }
                            if (childnode.Name == "conf1")
                                {
                                string tmp = childnode.InnerText;
                                if (tmp != "none")
                                    {
                                    // Six hex digits are read as a 24-bit word address and doubled
                                    // into a byte offset: "000100" gives 0x100 * 2 = 0x200. "none"
                                    // stores the -1 sentinel, shows "---" and disables the box.
                                    config1 = (strToByte(tmp.Substring(4, 2)) | (strToByte(tmp.Substring(2, 2)) << 8) | (strToByte(tmp.Substring(0, 2)) << 16)) * 2;
                                    Conf1TB.Enabled = true;
                                    }
                                else
                                    {
                                    Conf1TB.Text = "---";
                                    Conf1TB.Enabled = false;
                                    config1 = -1;
                                    }
                                }
                            if (childnode.Name == "conf2")
                                {
                                string tmp = childnode.InnerText;
                                if (tmp != "none")
                                    {
                                    config2 = (strToByte(tmp.Substring(4, 2)) | (strToByte(tmp.Substring(2, 2)) << 8) | (strToByte(tmp.Substring(0, 2)) << 16)) * 2;
                                    Conf2TB.Enabled = true;
                                    }
                                else
                                    {
                                    Conf2TB.Text = "---";
                                    Conf2TB.Enabled = false;
                                    config2 = -1;
                                    }
                                }
                            if (childnode.Name == "conf3")
                                {
                                string tmp = childnode.InnerText;
                                if (tmp != "none")
                                    {
                                    config3 = (strToByte(tmp.Substring(4, 2)) | (strToByte(tmp.Substring(2, 2)) << 8) | (strToByte(tmp.Substring(0, 2)) << 16)) * 2;
                                    Conf3TB.Enabled = true;
                                    }
                                else
                                    {
                                    Conf3TB.Text = "---";
                                    Conf3TB.Enabled = false;
                                    config3 = -1;
                                    }
                                }
                            if (childnode.Name == "conf4")
                                {
                                string tmp = childnode.InnerText;
                                if (tmp != "none")
                                    {
                                    config4 = (strToByte(tmp.Substring(4, 2)) | (strToByte(tmp.Substring(2, 2)) << 8) | (strToByte(tmp.Substring(0, 2)) << 16)) * 2;
                                    Conf4TB.Enabled = true;
                                    }
                                else
                                    {
                                    Conf4TB.Text = "---";
                                    Conf4TB.Enabled = false;
                                    config4 = -1;
                                    }
                                }
                            if (childnode.Name == "conf5")
                                {
                                string tmp = childnode.InnerText;
                                if (tmp != "none")
                                    {
                                    config5 = (strToByte(tmp.Substring(4, 2)) | (strToByte(tmp.Substring(2, 2)) << 8) | (strToByte(tmp.Substring(0, 2)) << 16)) * 2;
                                    Conf5TB.Enabled = true;
                                    }
                                else
                                    {
                                    Conf5TB.Text = "---";
                                    Conf5TB.Enabled = false;
                                    config5 = -1;
                                    }
                                }
                            if (childnode.Name == "conf6")
                                {
                                string tmp = childnode.InnerText;
                                if (tmp != "none")
                                    {
                                    config6 = (strToByte(tmp.Substring(4, 2)) | (strToByte(tmp.Substring(2, 2)) << 8) | (strToByte(tmp.Substring(0, 2)) << 16)) * 2;
                                    Conf6TB.Enabled = true;
                                    }
                                else
                                    {
                                    Conf6TB.Text = "---";
                                    Conf6TB.Enabled = false;
                                    config6 = -1;
                                    }
                                }
                            if (childnode.Name == "conf7")
                                {
                                string tmp = childnode.InnerText;
                                if (tmp != "none")
                                    {
                                    config7 = (strToByte(tmp.Substring(4, 2)) | (strToByte(tmp.Substring(2, 2)) << 8) | (strToByte(tmp.Substring(0, 2)) << 16)) * 2;
                                    Conf7TB.Enabled = true;
                                    }
                                else
                                    {
                                    Conf7TB.Text = "---";
                                    Conf7TB.Enabled = false;
                                    config7 = -1;
                                    }
                                }
                            if (childnode.Name == "oscal1")
                                {
                                string tmp = childnode.InnerText;
                                if (tmp != "none")
                                    {
                                    // Calibration addresses are parsed the same way as config
                                    // addresses but are not doubled.
                                    oscal1 = strToByte(tmp.Substring(4, 2)) | (strToByte(tmp.Substring(2, 2)) << 8) | (strToByte(tmp.Substring(0, 2)) << 16);
                                    Oscal1TB.Enabled = true;
                                    }
                                else
                                    {
                                    Oscal1TB.Text = "---";
                                    Oscal1TB.Enabled = false;
                                    oscal1 = -1;
                                    }
                                }
                            if (childnode.Name == "oscal2")
                                {
                                string tmp = childnode.InnerText;
                                if (tmp != "none")
                                    {
                                    oscal2 = strToByte(tmp.Substring(4, 2)) | (strToByte(tmp.Substring(2, 2)) << 8) | (strToByte(tmp.Substring(0, 2)) << 16);
                                    Oscal2TB.Enabled = true;
                                    }
                                else
                                    {
                                    Oscal2TB.Text = "---";
                                    Oscal2TB.Enabled = false;
                                    oscal2 = -1;
                                    }
                                }
                            if (childnode.Name == "oscal3")
                                {
                                string tmp = childnode.InnerText;
                                if (tmp != "none")
                                    {
                                    oscal3 = strToByte(tmp.Substring(4, 2)) | (strToByte(tmp.Substring(2, 2)) << 8) | (strToByte(tmp.Substring(0, 2)) << 16);
                                    Oscal3TB.Enabled = true;
                                    }
                                else
                                    {
                                    Oscal3TB.Text = "---";
                                    Oscal3TB.Enabled = false;
                                    oscal3 = -1;
                                    }
                                }
                            if (childnode.Name == "delay")
                                {
                                wr_delay = Convert.ToInt32(childnode.InnerText);
                                }
                            if (childnode.Name == "word")
                                {
                                string tmp = childnode.InnerText;
                                // Four hex digits, e.g. "3FFF" gives 0x3FFF, whose high byte 0x3F
                                // later masks code high bytes.
                                code_word = strToByte(tmp.Substring(2, 2)) | (strToByte(tmp.Substring(0, 2)) << 8);
                                }
                            }
                        }
                    }
                }

            // Overwrites settings.txt with just the model name; the constructor reads this line
            // back at startup.
            FileStream fs = new FileStream("settings.txt", FileMode.OpenOrCreate);
            fs.Close();
            StreamWriter sw = new StreamWriter("settings.txt", false);
            sw.WriteLine(ModelCB.Text); //запись строки
            sw.Close();
            }


        /// <summary>
        /// Sends the ID request; the 0xA0 case fills ChipIdTB and compares it with devId. The else
        /// message also appears when only the port is closed, since both checks share one branch.
        /// </summary>
        private void IdBTN_Click(object sender, EventArgs e)
            {
            if (isOpen == true && ModelCB.Text != "")
                {
                outBuf[0] = 0xFE;
                outBuf[1] = 0x01;
                outBuf[2] = 0xA0;
                outBuf[3] = Convert.ToByte(device);
                port.Write(outBuf, 0, 4);
                }
            else
                {
                ConsoleTB.Text = "Сначала выберите модель PIC";
                }
            }

        /// <summary>
        /// Starts a full read: allocates fresh read buffers, resets main_counter and sends the
        /// 11-byte 0xA1 request; blocks then arrive through cases 0xA1 and 0xA9 of frame_processor.
        /// </summary>
        private void ReadBTN_Click(object sender, EventArgs e)
            {
            if (isOpen == true && ModelCB.Text != "")
                {
                main_counter = 0;
                codeR_buf = new byte[f_size];
                if (ee_size > 0) dataR_buf = new byte[ee_size];
                outBuf[0] = 0xFE;
                outBuf[1] = 0x08;
                outBuf[2] = 0xA1;
                outBuf[3] = Convert.ToByte(device);
                // Size code: 128 bytes gives 1 and each doubling adds one up to 262144, which
                // gives 0x0C; 49152 gives 0x0D and any other size falls back to 1.
                switch (f_size)
                    {
                    case 128:
                        outBuf[4] = 0x01;
                        break;
                    case 256:
                        outBuf[4] = 0x02;
                        break;
                    case 512:
                        outBuf[4] = 0x03;
                        break;
                    case 1024:
                        outBuf[4] = 0x04;
                        break;
                    case 2048:
                        outBuf[4] = 0x05;
                        break;
                    case 4096:
                        outBuf[4] = 0x06;
                        break;
                    case 8192:
                        outBuf[4] = 0x07;
                        break;
                    case 16384:
                        outBuf[4] = 0x08;
                        break;
                    case 32768:
                        outBuf[4] = 0x09;
                        break;
                    case 65536:
                        outBuf[4] = 0x0A;
                        break;
                    case 131072:
                        outBuf[4] = 0x0B;
                        break;
                    case 262144:
                        outBuf[4] = 0x0C;
                        break;
                    case 49152:
                        outBuf[4] = 0x0D;
                        break;
                    default:
                        outBuf[4] = 0x01;
                        break;
                    }
                // outBuf[7..8] carry ee_size big-endian, outBuf[9] the highest present config slot
                // and outBuf[10] the low byte of oscal1's address when the model has one.
                outBuf[7] = Convert.ToByte((ee_size >> 8) & 0xFF);
                outBuf[8] = Convert.ToByte(ee_size & 0xFF);
                if (config1 != -1) outBuf[9] = 0x01;
                if (config2 != -1) outBuf[9] = 0x02;
                if (config3 != -1) outBuf[9] = 0x03;
                if (config4 != -1) outBuf[9] = 0x04;
                if (config5 != -1) outBuf[9] = 0x05;
                if (config6 != -1) outBuf[9] = 0x06;
                if (config7 != -1) outBuf[9] = 0x07;
                if (oscal1 != -1) outBuf[10] = Convert.ToByte(oscal1 & 0xFF);
                port.Write(outBuf, 0, 11);
                }
            else
                {
                ConsoleTB.Text = "Сначала выберите модель PIC";
                }
            }

        /// <summary>
        /// Parses an Intel HEX file into common_buff in two passes, then derives codeW_buf,
        /// dataW_buf and the config boxes for the selected model. Only names ending in ".hex" or
        /// ".HEX" are accepted, only record types 00 and 04 are used and record checksums are not
        /// checked. If the dialog is cancelled, the image loaded earlier is processed again.
        /// </summary>
        private void LoadBTN_Click(object sender, EventArgs e)
            {
            if (ModelCB.Text != "")
                {

                int tmp;
                byte code_mask_hi;
                if (openFile.ShowDialog() == DialogResult.OK)
                    {
                    filePath = openFile.FileName;
                    if ((filePath.Substring(filePath.Length - 4) == ".hex") ||
                       (filePath.Substring(filePath.Length - 4) == ".HEX"))
                        {
                        //find out final size
                        StreamReader fileSR = new StreamReader(filePath);
                        int offset_addr = 0;
                        int last_len = 0;
                        int last_addr = 0;
                        int upr_addr = 0;
                        string fileLine;
                        // The first pass finds the data record with the highest address to size
                        // the buffer; type 04 supplies the upper 16 address bits, and type 00
                        // records carry their length at characters 1-2 and address at 3-6.
                        while ((fileLine = fileSR.ReadLine()) != null)
                            {
                            if (fileLine.Substring(7, 2) == "04")
                                {
                                upr_addr = (strToByte(fileLine.Substring(9, 2)) << 8) | strToByte(fileLine.Substring(11, 2));
                                upr_addr <<= 16;
                                }
                            if (fileLine.Substring(7, 2) == "00")
                                {
                                last_addr = (strToByte(fileLine.Substring(3, 2)) << 8) | strToByte(fileLine.Substring(5, 2));
                                last_addr |= upr_addr;
                                if (last_addr >= offset_addr)
                                    {
                                    offset_addr = last_addr;
                                    last_len = strToByte(fileLine.Substring(1, 2));
                                    }
                                }
                            }
                        fileSR.Close();
                        // Size is the highest record address plus its length, rounded up to 16 so
                        // print_array can dump whole rows: a last record at 0x4010 of 8 bytes
                        // gives 0x4018, rounded to 0x4020.
                        tmp = offset_addr + last_len;
                        if ((tmp % 16) > 0) tmp += (16 - (tmp % 16));
                        common_buff = new byte[tmp];

                        // Addresses no record writes keep 0xFF.
                        for (int i = 0; i < common_buff.Length; i++)
                            {
                            common_buff[i] = 0xFF;
                            }
                        StreamReader fileSR2 = new StreamReader(filePath);
                        offset_addr = 0;
                        // The second pass copies every data byte to its full 32-bit address.
                        while ((fileLine = fileSR2.ReadLine()) != null)
                            {
                            if (fileLine.Substring(7, 2) == "04")
                                {
                                offset_addr = (strToByte(fileLine.Substring(9, 2)) << 8) | strToByte(fileLine.Substring(11, 2));
                                }
                            if (fileLine.Substring(7, 2) == "00")
                                {
                                byte rec_len = strToByte(fileLine.Substring(1, 2));
                                int rec_addr = strToByte(fileLine.Substring(5, 2)) | (strToByte(fileLine.Substring(3, 2)) << 8);
                                rec_addr |= (offset_addr << 16);
                                // Keeps only the data characters, two per byte, which begin at
                                // character 9.
                                fileLine = fileLine.Substring(9, rec_len * 2);
                                for (int i = 0; i < rec_len; i++)
                                    {
                                    common_buff[rec_addr + i] = strToByte(fileLine.Substring(i * 2, 2));
                                    }
                                }
                            }

                        fileSR2.Close();
                        }
                    else
                        {
                        ConsoleTB.Text = "Файл неподходящего формата\r\n";
                        ConsoleTB.Text += "Выберите корректный HEX";
                        return;
                        }
                    }
                if (common_buff == null) return;
                // A short image is padded with 0xFF to f_size, or to config1 + 0x1F bytes when
                // that is larger.
                if (common_buff.Length < f_size)
                    {
                    int new_length_clear = Math.Max(config1 + 0x1F, f_size);
                    byte[] arr = new byte[new_length_clear];
                    for (int i = 0; i < new_length_clear; i++) arr[i] = 0xFF;
                    for (int i = 0; i < common_buff.Length; i++) arr[i] = common_buff[i];
                    common_buff = arr;
                    }
                // With code_word 0x3FFF the mask is 0x3F, so a word stored as FF FF becomes FF 3F
                // in codeW_buf.
                code_mask_hi = Convert.ToByte(code_word >> 8);
                codeW_buf = new byte[f_size];
                for (int i = 0; i < f_size; i += 2)
                    {
                    codeW_buf[i] = common_buff[i + f_begin];
                    codeW_buf[i + 1] = Convert.ToByte(common_buff[i + f_begin + 1] & code_mask_hi);
                    }
                print_array(codeW_buf, 0);
                if (ee_size > 0)
                    {
                    // The image is padded with 0xFF to cover the EEPROM area, ee_size locations of
                    // ee_type bytes each starting at ee_begin.
                    int new_length = ee_begin + ee_size * ee_type;
                    byte[] arr = new byte[new_length];
                    for (int i = 0; i < new_length; i++) arr[i] = 0xFF;
                    for (int i = 0; i < common_buff.Length; i++) arr[i] = common_buff[i];
                    common_buff = arr;

                    dataW_buf = new byte[ee_size];
                    // ee_type 2 takes the low byte of each word and skips the byte after it;
                    // ee_type 1 takes consecutive bytes.
                    if (ee_type == 2)
                        {
                        for (int i = 0; i < ee_size * 2; i += 2)
                            {
                            dataW_buf[i / 2] = common_buff[i + ee_begin];
                            }
                        }
                    if (ee_type == 1)
                        {
                        for (int i = 0; i < ee_size; i++)
                            {
                            dataW_buf[i] = common_buff[i + ee_begin];
                            }
                        }
                    print_array(dataW_buf, 1);
                    }

                // Each config word is shown high byte first from its two stored bytes:
                // common_buff[config1] = 0xF4 and common_buff[config1 + 1] = 0x3F give "3FF4".
                if (config1 != -1)
                    {
                    Conf1TB.Text = hbyteToString(common_buff[config1 + 1]) + hbyteToString(common_buff[config1]);
                    }
                if (config2 != -1)
                    {
                    Conf2TB.Text = hbyteToString(common_buff[config2 + 1]) + hbyteToString(common_buff[config2]);
                    }
                if (config3 != -1)
                    {
                    Conf3TB.Text = hbyteToString(common_buff[config3 + 1]) + hbyteToString(common_buff[config3]);
                    }
                if (config4 != -1)
                    {
                    Conf4TB.Text = hbyteToString(common_buff[config4 + 1]) + hbyteToString(common_buff[config4]);
                    }
                if (config5 != -1)
                    {
                    Conf5TB.Text = hbyteToString(common_buff[config5 + 1]) + hbyteToString(common_buff[config5]);
                    }
                if (config6 != -1)
                    {
                    Conf6TB.Text = hbyteToString(common_buff[config6 + 1]) + hbyteToString(common_buff[config6]);
                    }
                if (config7 != -1)
                    {
                    Conf7TB.Text = hbyteToString(common_buff[config7 + 1]) + hbyteToString(common_buff[config7]);
                    }



                }
            else
                {
                ConsoleTB.Text = "Сначала выберите модель PIC";
                }
            }
        /// <summary>
        /// Sends the erase command; case 0xA2 reports completion.
        /// </summary>
        private void EraseBTN_Click(object sender, EventArgs e)
            {
            if (isOpen == true && ModelCB.Text != "")
                {
                outBuf[0] = 0xFE;
                outBuf[1] = 0x01;
                outBuf[2] = 0xA2;
                outBuf[3] = Convert.ToByte(device);
                port.Write(outBuf, 0, 4);
                }
            else
                {
                ConsoleTB.Text = "Сначала выберите модель PIC";
                }
            }

        /// <summary>
        /// Requests the config words; outBuf[4] carries the highest present slot, e.g. 2 when only
        /// config1 and config2 exist, and case 0xA3 shows the reply.
        /// </summary>
        private void RdConfBTN_Click(object sender, EventArgs e)
            {
            if (isOpen == true && ModelCB.Text != "")
                {
                outBuf[0] = 0xFE;
                outBuf[1] = 0x02;
                outBuf[2] = 0xA3;
                outBuf[3] = Convert.ToByte(device);
                if (config1 != -1) outBuf[4] = 0x01;
                if (config2 != -1) outBuf[4] = 0x02;
                if (config3 != -1) outBuf[4] = 0x03;
                if (config4 != -1) outBuf[4] = 0x04;
                if (config5 != -1) outBuf[4] = 0x05;
                if (config6 != -1) outBuf[4] = 0x06;
                if (config7 != -1) outBuf[4] = 0x07;
                port.Write(outBuf, 0, 5);
                }
            else
                {
                ConsoleTB.Text = "Сначала выберите модель PIC";
                }
            }
        /// <summary>
        /// Sends the same 19-byte config frame that ends a full write, on its own; case 0xA4
        /// reports completion. Every enabled config box must hold four hex digits.
        /// </summary>
        private void WrConfBTN_Click(object sender, EventArgs e)
            {
            if (isOpen == true && ModelCB.Text != "")
                {

                outBuf[0] = 0xFE;
                outBuf[1] = 0x10;
                outBuf[2] = 0xA4;
                outBuf[3] = Convert.ToByte(device);
                if (config1 != -1)
                    {
                    outBuf[4] = strToByte(Conf1TB.Text.Substring(2, 2));
                    outBuf[5] = strToByte(Conf1TB.Text.Substring(0, 2));
                    outBuf[18] = 0x01;
                    }
                if (config2 != -1)
                    {
                    outBuf[6] = strToByte(Conf2TB.Text.Substring(2, 2));
                    outBuf[7] = strToByte(Conf2TB.Text.Substring(0, 2));
                    outBuf[18] = 0x02;
                    }
                if (config3 != -1)
                    {
                    outBuf[8] = strToByte(Conf3TB.Text.Substring(2, 2));
                    outBuf[9] = strToByte(Conf3TB.Text.Substring(0, 2));
                    outBuf[18] = 0x03;
                    }
                if (config4 != -1)
                    {
                    outBuf[10] = strToByte(Conf4TB.Text.Substring(2, 2));
                    outBuf[11] = strToByte(Conf4TB.Text.Substring(0, 2));
                    outBuf[18] = 0x04;
                    }
                if (config5 != -1)
                    {
                    outBuf[12] = strToByte(Conf5TB.Text.Substring(2, 2));
                    outBuf[13] = strToByte(Conf5TB.Text.Substring(0, 2));
                    outBuf[18] = 0x05;
                    }
                if (config6 != -1)
                    {
                    outBuf[14] = strToByte(Conf6TB.Text.Substring(2, 2));
                    outBuf[15] = strToByte(Conf6TB.Text.Substring(0, 2));
                    outBuf[18] = 0x06;
                    }
                if (config7 != -1)
                    {
                    outBuf[16] = strToByte(Conf7TB.Text.Substring(2, 2));
                    outBuf[17] = strToByte(Conf7TB.Text.Substring(0, 2));
                    outBuf[18] = 0x07;
                    }
                port.Write(outBuf, 0, 19);
                }
            else
                {
                ConsoleTB.Text = "Сначала выберите модель PIC";
                }
            }

        /// <summary>
        /// Starts a full programming cycle: erase, a fixed 5 s wait, then the 12-byte 0xA5 setup
        /// frame. The rest runs through replies in frame_processor: code blocks in case 0xA6,
        /// EEPROM in case 0xA8, then the config words. A HEX file must have been loaded first.
        /// </summary>
        private void WriteBTN_Click(object sender, EventArgs e)
            {
            if ((isOpen == true) && (ModelCB.Text != "") && (codeW_buf != null))
                {
                ConsoleTB.Text = "Стирание...";
                outBuf[0] = 0xFE;
                outBuf[1] = 0x01;
                outBuf[2] = 0xA2;
                outBuf[3] = Convert.ToByte(device);
                port.Write(outBuf, 0, 4);
                // This wait runs on the UI thread, so the window does not respond for those 5
                // seconds.
                Thread.Sleep(5000);
                main_counter = 0;

                outBuf[0] = 0xFE;
                outBuf[1] = 0x09;
                outBuf[2] = 0xA5;
                outBuf[3] = Convert.ToByte(device);
                // Setup fields are big-endian: f_size in three bytes, ee_size in two, wr_delay in
                // two, then the low byte of f_psize; f_size 4096 is sent as 00 10 00.
                outBuf[4] = Convert.ToByte(f_size >> 16);
                outBuf[5] = Convert.ToByte((f_size >> 8) & 0xFF);
                outBuf[6] = Convert.ToByte(f_size & 0xFF);
                outBuf[7] = Convert.ToByte(ee_size >> 8);
                outBuf[8] = Convert.ToByte(ee_size & 0xFF);
                outBuf[9] = Convert.ToByte(wr_delay >> 8);
                outBuf[10] = Convert.ToByte(wr_delay & 0xFF);
                outBuf[11] = Convert.ToByte(f_psize & 0xFF);
                port.Write(outBuf, 0, 12);
                }
            else
                {
                ConsoleTB.Text = "Сначала выберите модель PIC ";
                ConsoleTB.Text += "и загрузите HEX";
                }
            }
        /// <summary>
        /// Counts mismatched bytes between the last full read and the loaded image, code first and
        /// then EEPROM when it was read too. A read must finish after loading, and each finished
        /// read allows one code comparison.
        /// </summary>
        private void VerifyBTN_Click(object sender, EventArgs e)
            {
            // code compare
            if (codeCompareEnable && (codeW_buf != null))
                {
                int err = 0;
                // The loop runs over codeW_buf; codeR_buf has the same length only while the same
                // model stays selected.
                for (int i = 0; i < codeW_buf.Length; i++)
                    {
                    if (codeR_buf[i] != codeW_buf[i]) err++;
                    }
                if (err > 0) ConsoleTB.Text = Convert.ToString(err) + " ошибок CODE\r\n";
                else ConsoleTB.Text = "Ошибок CODE нет\r\n";
                codeCompareEnable = false;
                // data compare
                if (dataCompareEnable && (dataW_buf != null))
                    {
                    int err_data = 0;
                    for (int i = 0; i < dataW_buf.Length; i++)
                        {
                        if (dataR_buf[i] != dataW_buf[i]) err_data++;
                        }
                    if (err_data > 0)
                        {
                        ConsoleTB.Text += Convert.ToString(err_data) + " ошибок DATA";
                        }
                    else ConsoleTB.Text += "Ошибок DATA нет";
                    codeCompareEnable = false;
                    }
                }
            else
                {
                ConsoleTB.Text = "Нечего сравнивать(((";
                }
            }

        /// <summary>
        /// Writes the last read as an Intel HEX file: code in 16-byte records that skip all-0xFF
        /// blocks, one record holding all config words, EEPROM records and an end record. Code
        /// bytes come out low byte first, the order LoadBTN_Click reads back. codeR_buf must have
        /// been allocated by ReadBTN_Click.
        /// </summary>
        private void SaveBTN_Click(object sender, EventArgs e)
        { //Сохранение

            if (codeR_buf != null)
                {
                string line = null;
                string conf_len = "";
                int upr_addr = 0;
                int blank = 0;
                if (saveFile.ShowDialog() == DialogResult.OK)
                    {
                    filePath = saveFile.FileName;
                    }
                else return;
                FileStream fs = new FileStream(filePath, FileMode.OpenOrCreate);
                fs.Close();
                StreamWriter fileSW = new StreamWriter(filePath, false);
                // Opening extended address record for upper bits 0; its checksum FA is what
                // calcCRC gives for it.
                line = ":020000040000FA";
                fileSW.WriteLine(line);
                for (int code_cntr = 0; code_cntr < codeR_buf.Length; )
                    {
                    blank = 0;
                    for (int i = 0; i < 0x10; i++)
                        if (codeR_buf[i + code_cntr] == 0xFF) blank++;
                    // A block of sixteen 0xFF bytes is left out of the file.
                    if (blank == 0x10)
                        {
                        }
                    else
                        {
                        // A type 04 record with the upper 16 address bits is written when a block
                        // enters a new 64 KiB segment; at code_cntr 0x10000 it carries 0001.
                        if ((code_cntr >> 16) != upr_addr)
                            {
                            line = ":02000004" + hbyteToString(Convert.ToByte((code_cntr >> 24) & 0xFF)) + hbyteToString(Convert.ToByte((code_cntr >> 16) & 0xFF));
                            line += hbyteToString(calcCRC(line));
                            upr_addr = code_cntr >> 16;
                            fileSW.WriteLine(line);
                            }
                        // Data record: length 0x10, low 16 address bits, type 00, then 16 data
                        // bytes and the checksum.
                        line = ":10" + hbyteToString(Convert.ToByte((code_cntr >> 8) & 0xFF)) + hbyteToString(Convert.ToByte((code_cntr >> 0) & 0xFF)) + "00";
                        for (int i = 0; i < 0x10; i++)
                            {
                            line += hbyteToString(codeR_buf[i + code_cntr]);
                            }
                        line += hbyteToString(calcCRC(line));
                        fileSW.WriteLine(line);
                        }
                    code_cntr += 0x10;
                    }

                // Config record at config1's byte offset, two bytes per present slot with each box
                // written low byte first. The "$$" placeholder stands for the length until every
                // slot is appended and is replaced, e.g. by "04" for two slots, before the
                // checksum is computed.
                if (config1 != -1)
                    {
                    // An offset above 0xFFFF first gets an extended address record.
                    if (config1 > 0xFFFF)
                        {
                        line = ":02000004" + hbyteToString(Convert.ToByte((config1 >> 24) & 0xFF)) + hbyteToString(Convert.ToByte((config1 >> 16) & 0xFF));
                        line += hbyteToString(calcCRC(line));
                        fileSW.WriteLine(line);
                        }
                    line = ":$$" + hbyteToString(Convert.ToByte((config1 >> 8) & 0xFF)) + hbyteToString(Convert.ToByte((config1) & 0xFF)) + "00";
                    line += Conf1TB.Text.Substring(2, 2) + Conf1TB.Text.Substring(0, 2);
                    conf_len = "02";
                    if (config2 != -1)
                        {
                        line += Conf2TB.Text.Substring(2, 2) + Conf2TB.Text.Substring(0, 2);
                        conf_len = "04";
                        }
                    if (config3 != -1)
                        {
                        line += Conf3TB.Text.Substring(2, 2) + Conf3TB.Text.Substring(0, 2);
                        conf_len = "06";
                        }
                    if (config4 != -1)
                        {
                        line += Conf4TB.Text.Substring(2, 2) + Conf4TB.Text.Substring(0, 2);
                        conf_len = "08";
                        }
                    if (config5 != -1)
                        {
                        line += Conf5TB.Text.Substring(2, 2) + Conf5TB.Text.Substring(0, 2);
                        conf_len = "0A";
                        }
                    if (config6 != -1)
                        {
                        line += Conf6TB.Text.Substring(2, 2) + Conf6TB.Text.Substring(0, 2);
                        conf_len = "0C";
                        }
                    if (config7 != -1)
                        {
                        line += Conf7TB.Text.Substring(2, 2) + Conf7TB.Text.Substring(0, 2);
                        conf_len = "0E";
                        }
                    line = line.Replace("$$", conf_len);
                    line += hbyteToString(calcCRC(line));
                    fileSW.WriteLine(line);
                    }

                if (ee_size > 0)
                    {
                    // An EEPROM area reaching past 0xFFFF first gets an extended address record
                    // built from ee_begin.
                    if (((ee_begin + (ee_size * 2)) > 0xFFFF))
                        {
                        line = ":02000004" + hbyteToString(Convert.ToByte((ee_begin >> 24) & 0xFF)) + hbyteToString(Convert.ToByte((ee_begin >> 16) & 0xFF));
                        line += hbyteToString(calcCRC(line));
                        fileSW.WriteLine(line);
                        }

                    // ee_type 1: 16 EEPROM bytes per record at consecutive addresses from
                    // ee_begin.
                    if (ee_type == 1)
                        {
                        for (int data_cntr = 0; data_cntr < ee_size; data_cntr += 0x10)
                            {
                            line = ":10" + hbyteToString(Convert.ToByte(((data_cntr + ee_begin) >> 8) & 0xFF))
                                         + hbyteToString(Convert.ToByte(((data_cntr + ee_begin) >> 0) & 0xFF)) + "00";
                            for (int i = 0; i < 0x10; i++)
                                {
                                line += hbyteToString(dataR_buf[data_cntr + i]);
                                }
                            line += hbyteToString(calcCRC(line));
                            fileSW.WriteLine(line);
                            }
                        }
                    // ee_type 2: every value is followed by a 00 byte, so a 16-byte record holds 8
                    // values and the address steps 16 for every 8 values.
                    if (ee_type == 2)
                        {
                        for (int data_cntr = 0; data_cntr < ee_size * 2; data_cntr += 0x10)
                            {
                            line = ":10" + hbyteToString(Convert.ToByte(((data_cntr + ee_begin) >> 8) & 0xFF))
                                         + hbyteToString(Convert.ToByte(((data_cntr + ee_begin) >> 0) & 0xFF)) + "00";
                            for (int i = 0; i < 0x08; i++)
                                {
                                // Halving data_cntr maps the file address step back to the EEPROM
                                // index: data_cntr 0x10 starts at value 8.
                                line += hbyteToString(dataR_buf[data_cntr / 2 + i]);
                                line += "00";
                                }
                            line += hbyteToString(calcCRC(line));
                            fileSW.WriteLine(line);
                            }
                        }
                    }
                // End-of-file record.
                line = ":00000001FF";
                fileSW.WriteLine(line);
                fileSW.Close();
                }
            else
                {
                ConsoleTB.Text = "Нечего сохранять(((";
                }
            }

        /// <summary>
        /// Intel HEX checksum of a record string without its leading colon: the two's complement of
        /// the byte sum modulo 256. ":00000001" sums to 1 and gives 0xFF; ":020000040000" sums to 6
        /// and gives 0xFA. The text after the colon must be whole hex pairs.
        /// </summary>
        private byte calcCRC(string hx)
            {
            int crc = 0;
            string str = hx.Substring(1, hx.Length - 1);
            for (int i = 0; i < str.Length; i += 2)
                {
                crc += strToByte(str.Substring(i, 2));
                }
            crc &= 0xFF;
            return Convert.ToByte((0x100 - crc) & 0xFF);
            }

        /// <summary>
        /// Requests the calibration words with the low byte of oscal1's address in outBuf[4]; case
        /// 0xAB shows the reply. Refused when the model has no oscal1.
        /// </summary>
        private void RdOscBTN_Click(object sender, EventArgs e)
            {
            if ((isOpen == true) && (ModelCB.Text != "") && (oscal1 != -1))
                {
                outBuf[0] = 0xFE;
                outBuf[1] = 0x02;
                outBuf[2] = 0xAB;
                outBuf[3] = Convert.ToByte(device);
                outBuf[4] = Convert.ToByte(oscal1 & 0xFF);
                port.Write(outBuf, 0, 5);
                }
            else
                {
                if (oscal1 == -1) ConsoleTB.Text = "Нет калибровочных байт";
                else ConsoleTB.Text = "Сначала выберите модель PIC";
                }
            }
        /// <summary>
        /// Each present calibration box goes low byte first into outBuf[4..9], oscal1's address low
        /// byte into outBuf[10] and the highest present slot into outBuf[11]; every enabled box
        /// must hold four hex digits. Case 0xAC reports completion.
        /// </summary>
        private void WrOscBTN_Click(object sender, EventArgs e)
            {
            if ((isOpen == true) && (ModelCB.Text != "") && (oscal1 != -1))
                {

                outBuf[0] = 0xFE;
                outBuf[1] = 0x09;
                outBuf[2] = 0xAC;
                outBuf[3] = Convert.ToByte(device);
                if (oscal1 != -1)
                    {
                    outBuf[4] = strToByte(Oscal1TB.Text.Substring(2, 2));
                    outBuf[5] = strToByte(Oscal1TB.Text.Substring(0, 2));
                    outBuf[10] = Convert.ToByte(oscal1 & 0xFF);
                    outBuf[11] = 0x01;
                    }
                if (oscal2 != -1)
                    {
                    outBuf[6] = strToByte(Oscal2TB.Text.Substring(2, 2));
                    outBuf[7] = strToByte(Oscal2TB.Text.Substring(0, 2));
                    outBuf[11] = 0x02;
                    }
                if (oscal3 != -1)
                    {
                    outBuf[8] = strToByte(Oscal3TB.Text.Substring(2, 2));
                    outBuf[9] = strToByte(Oscal3TB.Text.Substring(0, 2));
                    outBuf[11] = 0x03;
                    }
                port.Write(outBuf, 0, 12);
                }
            else
                {
                if (oscal1 == -1) ConsoleTB.Text = "Нет калибровочных байт";
                else ConsoleTB.Text = "Сначала выберите модель PIC";
                }
            }
        }
    }

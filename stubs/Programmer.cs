// Stand-in for the PIC programmer behind the stand-in COM port (see SerialPort.cs and README). It takes
// the frames picProg writes, FE n cmd and n payload bytes, and answers each with FE n cmd and n data
// bytes. It holds one chip, a PIC16F628A (ID 0x1066), blank at start: what is written is read back.
// Words come in low byte first and go back high byte first.
using System.Collections.Generic;

namespace System.IO.Ports
    {
    class Programmer
        {
        static readonly byte[] ChipId = { 0x10, 0x66 };
        readonly List<byte> frame = new List<byte>();
        readonly Queue<byte[]> readFrames = new Queue<byte[]>();
        byte[] flash = Blank(262144);
        byte[] eeprom = Blank(65536);
        readonly byte[] config = Blank(14);
        readonly byte[] oscal = Blank(6);
        int flashAt;
        int eepromAt;

        static byte[] Blank(int size)
            {
            byte[] memory = new byte[size];
            for (int i = 0; i < size; i++) memory[i] = 0xFF;
            return memory;
            }

        // Takes written bytes; returns the answers to the frames they complete.
        public List<byte> Take(byte[] buffer, int offset, int count)
            {
            var answer = new List<byte>();
            for (int i = offset; i < offset + count; i++)
                {
                if (frame.Count > 0 || buffer[i] == 0xFE) frame.Add(buffer[i]);
                if (frame.Count >= 3 && frame.Count == 3 + frame[1])
                    {
                    answer.AddRange(Answer(frame[2], frame.GetRange(3, frame[1]).ToArray()));
                    frame.Clear();
                    }
                }
            return answer;
            }

        byte[] Answer(byte cmd, byte[] payload)
            {
            switch (cmd)
                {
                case 0xCC:
                case 0xAF:
                    return Frame(cmd);
                case 0xA0:
                    return Frame(cmd, ChipId);
                case 0xA1:
                    StartRead(payload[1] == 0x0D ? 49152 : 128 << (payload[1] - 1), payload[4] << 8 | payload[5], payload[7]);
                    return readFrames.Dequeue();
                case 0x3D:
                    return readFrames.Count > 0 ? readFrames.Dequeue() : new byte[0];
                case 0xA2:
                    flash = Blank(flash.Length);
                    eeprom = Blank(eeprom.Length);
                    return Frame(cmd);
                case 0xA3:
                    return Words(cmd, config);
                case 0xA4:
                    Array.Copy(payload, 1, config, 0, payload[15] * 2);
                    return Frame(cmd);
                case 0xA5:
                    flashAt = 0;
                    return Frame(0xA6);
                case 0xA6:
                    Array.Copy(payload, 1, flash, flashAt, 128);
                    flashAt += 128;
                    return Frame(cmd);
                case 0xA7:
                    eepromAt = 0;
                    return Frame(0xA8);
                case 0xA8:
                    Array.Copy(payload, 1, eeprom, eepromAt, 64);
                    eepromAt += 64;
                    return Frame(cmd);
                case 0xAB:
                    return Words(cmd, oscal);
                case 0xAC:
                    Array.Copy(payload, 1, oscal, 0, payload[8] * 2);
                    return Frame(cmd);
                default:
                    return new byte[0];
                }
            }

        // Lines up a whole read: flash in 128-byte A1 frames, EEPROM in 64-byte A9 frames, each sent on a 3D,
        // then the config words, with the oscal words behind them where the chip has them.
        void StartRead(int flashSize, int eepromSize, int oscalAddress)
            {
            readFrames.Clear();
            for (int at = 0; at < flashSize; at += 128)
                {
                var words = new byte[128];
                Array.Copy(flash, at, words, 0, 128);
                readFrames.Enqueue(Words(0xA1, words));
                }
            for (int at = 0; at < eepromSize; at += 64)
                {
                var bytes = new byte[64];
                Array.Copy(eeprom, at, bytes, 0, 64);
                readFrames.Enqueue(Frame(0xA9, bytes));
                }
            var last = new List<byte>(Words(0xA3, config));
            if (oscalAddress != 0) last.AddRange(Words(0xAB, oscal));
            readFrames.Enqueue(last.ToArray());
            }

        static byte[] Words(byte cmd, byte[] lowFirst)
            {
            var highFirst = new byte[lowFirst.Length];
            for (int i = 0; i < lowFirst.Length; i += 2)
                {
                highFirst[i] = lowFirst[i + 1];
                highFirst[i + 1] = lowFirst[i];
                }
            return Frame(cmd, highFirst);
            }

        static byte[] Frame(byte cmd, params byte[] data)
            {
            var frame = new byte[3 + data.Length];
            frame[0] = 0xFE;
            frame[1] = (byte)data.Length;
            frame[2] = cmd;
            data.CopyTo(frame, 3);
            return frame;
            }
        }
    }

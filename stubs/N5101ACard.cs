// Stand-in for the N5101A PCI card's driver: one simulated card per N5101AResource, no hardware.
// The card is healthy until SetFault puts it in a faulty state; the registers follow the model in
// the README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.N5101A
{
    public class N5101AResource
    {
        /// <summary>The cards installed in this PC.</summary>
        public static readonly List<N5101AResource> Installed = new List<N5101AResource>();

        private readonly Dictionary<ushort, ulong> m_registers = new Dictionary<ushort, ulong>();

        public N5101AResource(string name)
        {
            Name = name;
            Answers = true;
            N5103AFitted = true;
            AuxioConnected = true;
            SerdesWorks = true;
            SerdesKeepsSync = true;
            StreamsComplete = true;
        }

        public string Name { get; private set; }
        public bool Answers { get; internal set; }
        public bool N5103AFitted { get; internal set; }
        public bool AuxioConnected { get; internal set; }
        public bool SerdesWorks { get; internal set; }
        public bool SerdesKeepsSync { get; internal set; }
        public bool StreamsComplete { get; internal set; }
        public DramSize Dram { get; private set; }
        public bool FlashUpdateNeeded { get; internal set; }
        public bool Led { get; internal set; }

        /// <summary>Puts the card in a faulty state: n5101a, n5103a, auxio, serdes, sync, stream, dram or flash.</summary>
        public void SetFault(string fault)
        {
            switch (fault)
            {
                case "n5101a": Answers = false; break;
                case "n5103a": N5103AFitted = false; break;
                case "auxio": AuxioConnected = false; break;
                case "serdes": SerdesWorks = false; break;
                case "sync": SerdesKeepsSync = false; break;
                case "stream": StreamsComplete = false; break;
                case "dram": Dram = DramSize.Dimm_1GB_Bank0_1GB_Bank1_1GB_Bank2_1GB_Bank3; break;
                case "flash": FlashUpdateNeeded = true; break;
                default: throw new ArgumentException("No such fault: " + fault);
            }
        }

        /// <summary>The installed cards that answer a scan of the bus.</summary>
        public static N5101AResource[] FindResources()
        {
            return Installed.FindAll(card => card.Answers).ToArray();
        }

        public static N5101AResource Find(string name)
        {
            return Installed.Find(card => card.Name == name);
        }

        public N5101ASession CreateSession()
        {
            return new N5101ASession(this);
        }

        internal void Write(ushort register, ulong value)
        {
            m_registers[register] = value;
        }

        internal ulong Read(ushort register)
        {
            switch (register)
            {
                case 0xE7: return AuxioConnected ? Stored(0xE5) : 0;
                case 0xE8: return AuxioConnected ? Stored(0xE6) : 0;
                case 207: return SerdesWorks ? Stored(205) : 0;
                case 195: return SerdesWorks && (SerdesKeepsSync || Stored(200) == 0) ? Stored(197) & 1 : 0;
                case 201: return SerdesWorks ? 1UL : 0;
                case 202: return SerdesWorks ? 0x3FFUL : 0;
                case 222: return SerdesWorks ? 0x2080UL : 0;
                case 0x98: return 1;
                default: return Stored(register);
            }
        }

        private ulong Stored(ushort register)
        {
            ulong value;
            m_registers.TryGetValue(register, out value);
            return value;
        }
    }

    public class N5101ASession
    {
        private readonly N5101AResource m_card;

        internal N5101ASession(N5101AResource card)
        {
            m_card = card;
        }

        public bool AppSignal2ToU2 { get; set; }
        public bool AppSignal3ToU2 { get; set; }

        public void Open()
        {
            if (!m_card.Answers)
            {
                throw new IOException("The N5101A card " + m_card.Name + " does not answer.");
            }
        }

        public void Close()
        {
        }

        public IAsyncResult BeginWriteU2Register(ushort register, ulong value, AsyncCallback callback)
        {
            m_card.Write(register, value);
            return Completed(true, callback);
        }

        public void EndWriteU2Register(IAsyncResult result)
        {
        }

        public IAsyncResult BeginReadU2Register(ushort register, AsyncCallback callback)
        {
            return Completed(m_card.Read(register), callback);
        }

        public ulong EndReadU2Register(IAsyncResult result)
        {
            return ((Task<ulong>)result).Result;
        }

        public StreamingBuffer AllocStreamingBuffer(int length)
        {
            return new StreamingBuffer(new byte[length], 0, length);
        }

        public IAsyncResult BeginStreamToU2(StreamingBuffer buffer, int offset, int length, AsyncCallback callback)
        {
            return m_card.StreamsComplete ? Completed(true, callback) : new TaskCompletionSource<bool>().Task;
        }

        public void EndStreamToU2(IAsyncResult result)
        {
        }

        public void CancelStreamToU2(IAsyncResult result)
        {
        }

        public void ConfigureU2(Stream image, int length)
        {
            if (!m_card.N5103AFitted)
            {
                throw new IOException("No N5103A card is fitted to " + m_card.Name + ".");
            }
        }

        private static IAsyncResult Completed<T>(T value, AsyncCallback callback)
        {
            Task<T> task = Task.FromResult(value);
            if (callback != null)
            {
                callback(task);
            }
            return task;
        }
    }

    public class StreamingBuffer
    {
        public StreamingBuffer(byte[] bytes, int offset, int length)
        {
            Bytes = bytes;
            Offset = offset;
            Length = length;
        }

        public byte[] Bytes { get; private set; }
        public int Offset { get; private set; }
        public int Length { get; private set; }
    }
}

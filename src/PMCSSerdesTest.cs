/*
 * Runs a fixed register sequence against the serial link hardware through the static U2RegWrite
 * and U2RegRead calls of N5101A_N5103A_HwSystem_SelfTestsEngine, with sleeps between steps.
 * PerformTest has three gates: two reference-clock setups through SelfTestRefClk.setupCpriRefClk
 * and one status read. It returns false at the first failed gate and true once the closing writes
 * are done.
 */
using System.Windows.Forms;
using System.Threading;

namespace Agilent.BasebandStudio.N5103.HardwareSystem
{
    /// <summary>
    /// Performs a register sequence on the serial link chip; the test arrays are not read by
    /// PerformTest.
    /// </summary>
    class PMCSSerdesTest
    {

        // Write to these registers to initiate corresponding operations
        const ushort ResetControl = 208;
        const ushort FailoverControl = 209;
        const ushort ModeSelectControl = 210;
        const ushort FaultControl = 211;
        const ushort LoopControl = 212;
        const ushort DSPControl = 213;
        const ushort CurrentControl = 214;
        const ushort InterruptControl = 215;
        const ushort ACControl = 217;

        // Read from these registers to get status
        const ushort StatusControl = 218;
        const ushort ErrorControl = 219;
        
        /// <summary>
        /// Bit patterns: testarray1 sets one more low bit per step up to 0x0ff, and testarray2
        /// fills from bit 7 downward to 0x0FF. testarray3 walks a single set bit from bit 0 to bit
        /// 9 after an all-zero entry. testarray4 walks a single cleared bit from bit 9 down to bit
        /// 0 after an all-ones 10-bit entry.
        /// </summary>
        ulong[] testarray1 = { 0x000, 0x001, 0x003, 0x007, 0x00f, 0x01f, 0x03f, 0x07f, 0x0ff };
        ulong[] testarray2 = { 0x000, 0x080, 0x0C0, 0x0E0, 0x0F0, 0x0F8, 0x0FC, 0x0FE, 0x0FF };
        ulong[] testarray3 = { 0x000, 0x001, 0x002, 0x004, 0x008, 0x010, 0x020, 0x040, 0x080, 0x100, 0x200 };
        ulong[] testarray4 = { 0x3ff, 0x1ff, 0x2ff, 0x37f, 0x3bf, 0x3df, 0x3ef, 0x3f7, 0x3fb, 0x3fd, 0x3fe };

        internal PMCSSerdesTest()
        {
            CreateDescription();
        }

        /// <summary>
        /// Each step follows the register state left by the one before, so the order of writes and
        /// sleeps must be kept. A false from either clock setup, or a mismatched status read, ends
        /// the test at once and leaves the hardware in whatever reset and interrupt state it had
        /// reached.
        /// </summary>
        internal bool PerformTest()
        {

            // testPassed is returned only on the first clock-setup failure, where it is still
            // false; the later exits return literals.
            bool testPassed = false;

            // Register 0x11 set here is cleared again in the final step, so these two writes
            // bracket the whole sequence; 0x8686 gets two writes back to back.
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x11, 0x01);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x8686, 0x06);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x8686, 0x04);

            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0xcb, 0x0);

            //power up PMC/CPRI core
            if (SelfTestRefClk.setupCpriRefClk(0x6000) == true)
                testPassed = true;
            else
                return testPassed;

            // enable PMC-Sierra PM2332 reset, disable bypass (MUX select)
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(ResetControl, 1);
            // wait 500 msec
            System.Threading.Thread.Sleep(500);

            // trigger alarm pulse
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0xfb, 2);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0xfb, 0);
            // Each pulse is a nonzero write to 0xfb followed by a write of 0, and a 10 ms pause
            // follows each pulse.
            System.Threading.Thread.Sleep(10);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0xfb, 4);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0xfb, 0);
            System.Threading.Thread.Sleep(10);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0xdf, 0x3);

            // check interrupt for output signal alarm
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0xdc, 20);
            // The 2 ms pauses separate enabling interrupts, stopping them, and reading the status
            // register at 222.
            System.Threading.Thread.Sleep(2);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0xdc, 23);  //stop interrupts when done
            System.Threading.Thread.Sleep(2);
            // Only an exact match passes: any extra or missing bit in the read value returns false
            // before the reset steps below run.
            ulong result = N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegRead(222);
            if (result == 0x2080)
                testPassed = true;
            else
                return false;

            // reset IO
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(ResetControl, 0);
            System.Threading.Thread.Sleep(500);

            // manual reset of PMC-Sierra M2332 at MSM dev level
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(ResetControl, 1);
            // ResetControl goes back to 1 here after the 500 ms low period, and 0xb1 is set
            // alongside it; both return to 0 in the loopback block.
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0xb1, 1);

            // initialize ac test register
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(ACControl, 0);

            //need to power up core for this test
            if (SelfTestRefClk.setupCpriRefClk(0x6000) == true)
                testPassed = true;
            else
                return false;

            // LOOPBACK TEST
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(ACControl, 0);
            // Nothing is read back in this block, which returns ACControl, ResetControl, 0xb1 and
            // 0x11 to 0; reaching the return therefore means every earlier gate passed.
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(ResetControl, 0);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0xb1, 0);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x11, 0);

            return true;
        }


        /// <summary>
        /// Returns the text as an array with one paragraph per entry and empty strings as
        /// blank-line separators.
        /// </summary>
        private static string[] CreateDescription()
        {
            string[] d = new string[]
            {
								"GP I/O Loopback Test is a 6-part test. This test passes if all 6 parts pass otherwise it fails. " +
								"This test also fails if any exceptions are thrown.",
								"",
								"Part 1: Compares forward walking 1’s and 0’s written to the 8-signal set and the read back values. " +
								"The values are written to lines 23 to 16 and read back from lines 15 to 8. " +
								"If the comparisons succeed this part passes, otherwise it fails.",
								"",
								"Part 2: Compares reverse walking 1’s and 0’s written to the 8-signal set and the read back values. " +
								"The values are written to lines 15 to 8 and read back from lines 23 to 16. " +
								"If the comparisons succeed this part passes, otherwise it fails.",
								"",
								"Part 3: Compares forward walking 1’s and 0’s written to the 4-signal set and the read back values. " +
								"The values are written to lines 7 to 4 and read back from lines 3 to 0.  " +
								"If the comparisons succeed this part passes, otherwise it fails.",
								"",
								"Part 4: Compares reverse walking 1’s and 0’s written to the 4-signal set and the read back values. " +
								"The values are written to lines 3 to 0 and read back from lines 7 to 4.  " +
								"If the comparisons succeed this part passes, otherwise it fails.",
								"",
								"Part 5: Compares the write and read back of a PN sequence with CRC on the lines in the forward direction. " +
								"The values are written to 23 to 16 & 7 to 4 and read back from 15 to 8 & 3 to 0. " +
								"If the comparisons succeed this part passes, otherwise it fails. Errors are reported only on the input line.",
				"",
								"Part 6: Compares the write and read back of a PN sequence with CRC on the lines in the reverse direction. " +
								"The values are written to 15 to 8 & 3 to 0 and read back from 23 to 16 & 7 to 4. " +
								"If the comparisons succeed this part passes, otherwise it fails. Errors are reported only on the input line.",
				"",
								"Notes:",
                "This test requires an appropriate loopback fixture to be connected.",
				"",
								"The least significant bit is the far right and it corresponds to line 0.",
								"The line numbers correspond to the numbers used on the schematics.",
								"For more details click on the N5101-63001 First Power Up & Circuit Basics link."
            };
            return d;
        }
    }
}

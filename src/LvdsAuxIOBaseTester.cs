/*
 * Provides the shared DC and AC loopback checks that subclasses run against hardware registers. A
 * subclass supplies the mask of bits that matter. DoDCTests switches the mode register to DC and
 * calls DoWalkingTests for a walking-ones table and then, only if that passes, a walking-zeros
 * table, each entry written, read back and compared under the mask. DoACTest switches to AC mode,
 * resets and starts the test, polls status and then reads the failure bits.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace Agilent.BasebandStudio.N5103.HardwareSystem
{
    public abstract class LvdsAuxIOBaseTester
    {
        //fpga registers
        protected const UInt64 ForwardDCMode = 0x0000000000000000;
        protected const UInt64 ForwardACMode = 0x0000000000000001;
        protected const UInt64 StartACTest = 0x0000000000000001;
        protected const UInt64 ResetACTest = 0x0000000000000000;
        protected const UInt64 ACTestDone = 0x0000000000000001;
        protected const UInt64 ACTestInProgress = 0x0000000000000000;

        /// <summary>
        /// Both written and read-back values are ANDed with this mask in DoWalkingTests, so bits
        /// outside it never affect a DC result.
        /// </summary>
        protected abstract UInt64 RelevantDcTestBitsMask { get; }

        public LvdsAuxIOBaseTester(string testName, string[] testDescription)
        {
        }

        /// <summary>
        /// The first mismatch in the walking-ones table returns false before any walking-zeros
        /// value is written.
        /// </summary>
        protected bool DoDCTests(string baseTestName, UInt16 modeControlAddress, UInt16 writeAddress, UInt16 readbackAddress, UInt64[] walkingOnes, UInt64[] walkingZeros, int shift)
        {
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(modeControlAddress, ForwardDCMode);

            bool testresult = false;

            testresult = DoWalkingTests(writeAddress, readbackAddress, walkingOnes, shift);
            if (testresult == false)
                return false;

            testresult = DoWalkingTests(writeAddress, readbackAddress, walkingZeros, shift);

            return testresult;
        }

        /// <summary>
        /// Resets and then starts the AC test, polling the status register until it reports done or
        /// the poll budget runs out; it passes only when done with no failure bits set.
        /// </summary>
        protected bool DoACTest(string baseTestName, UInt16 modeControlAddress, UInt16 testExecutionAddress, UInt16 statusAddress, UInt16 statusBitsAddress)
        {
            bool testresult = false;

            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(modeControlAddress, ForwardACMode);  // must set to AC mode
            // The reset write precedes the start write, so the execution register goes 0 then 1
            // each time the test is begun.
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(testExecutionAddress, ResetACTest);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(testExecutionAddress, StartACTest);

            int delayCounter = 0;
            const int MaxCount = 100;
            while ((++delayCounter < MaxCount) && (N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegRead(statusAddress) == ACTestInProgress))
                Thread.Sleep(10);  // delay 10ms between checks for operation to complete, max total wait time may be as much as 1 second

            if (N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegRead(statusAddress) == ACTestDone)
            {
                // get failure bits
                UInt64 statusBits = N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegRead(statusBitsAddress);
                // Any set failure bit fails the test; the whole register is compared with 0,
                // without a mask.
                testresult = (statusBits == 0);
            }
            else
                testresult = false;


            return testresult;
        }


        /// <summary>
        /// Writes each table entry under the mask, waits 1 ms, reads back under the mask, waits
        /// again, and compares both after shifting right by rightShift, returning false at the
        /// first mismatch; an empty table returns true. Example: entry 0x8000 with shift 0 passes
        /// only if the masked readback is exactly 0x8000.
        /// </summary>
        private bool DoWalkingTests(UInt16 writeAddress, UInt16 readbackAddress, UInt64[] vals, int rightShift)
        {
            int loopSize = vals.Length;
            UInt64 val = 0;
            UInt64 readbackVal = 0;
            bool loopReturnVal = false;

            for (int i = 0; i < loopSize; i++)
            {
                val = vals[i] & RelevantDcTestBitsMask;
                N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(writeAddress, val);
                Thread.Sleep(1);
                readbackVal = RelevantDcTestBitsMask & N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegRead(readbackAddress);
                Thread.Sleep(1);
                loopReturnVal = (readbackVal >> rightShift == val >> rightShift);

                if (loopReturnVal == false)
                    return false;
            }

            return true;
        }
    }

}

/*
 * Runs a loopback self-test of the Aux I/O lines through a fitted fixture by writing bit patterns
 * to hardware registers and reading them back. PerformTest sets register 0x11, adjusts 0x8686,
 * sets up the CPRI reference clock and clears two inputs through register 0xFB. It then runs two
 * DC walking-pattern passes through the base class's DoDCTests: sixteen lines written at 0xE5 and
 * read at 0xE7, then bits 1 to 5 written at 0xE6 and read at 0xE8. A failing clock setup or DC
 * pass ends the test early, and register 0x11 is written back to 0 before each return.
 * DoThisACTest starts the FPGA's AC test, polls its status and checks error bits in 0xE3 and 0xE4.
 */
using System;
using System.Windows.Forms;
using System.Threading;


namespace Agilent.BasebandStudio.N5103.HardwareSystem
{
    public class CPRIAuxIOTester : LvdsAuxIOBaseTester
    {
        //fpga registers
        const ushort AuxIO_ModeControlAddress = 0x00E0;
        const ushort AuxIO_ACTestExecutionAddress = 0x7768;
        const ushort AuxIO_ACTestStatusAddress = 0x7770;
        const ushort AuxIO_ACTestStatusBitsAddress = 0x7778;
        const ushort AuxIO_DCTestInputsAddress = 0x7780;
        const ushort AuxIO_DCTestOutputsAddress = 0x7788;

        /// <summary>
        /// Values for the mode, execution and status registers; DoThisACTest treats a status read
        /// of ACTestInProgress as still running and counts only ACTestDone as finished.
        /// </summary>
        protected const UInt64 ForwardDCMode = 0x0000000000000000;
        protected const UInt64 ForwardACMode = 0x0000000000000001;
        protected const UInt64 StartACTest = 0x0000000000000001;
        protected const UInt64 ResetACTest = 0x0000000000000000;
        protected const UInt64 ACTestDone = 0x0000000000000001;
        protected const UInt64 ACTestInProgress = 0x0000000000000000;

        /// <summary>
        /// Walks a single 1 from bit 15 down to bit 0, with all-zero entries at both ends, so each
        /// line is driven high alone and the bus starts and ends at 0; 18 writes in all.
        /// </summary>
        protected static readonly UInt64[] DC16BitWalkingOnesVals = { 0x0000000000000000,
                                                                      0x0000000000008000,
                                                                      0x0000000000004000,
                                                                      0x0000000000002000,
                                                                      0x0000000000001000,
                                                                      0x0000000000000800,
                                                                      0x0000000000000400,
                                                                      0x0000000000000200,
                                                                      0x0000000000000100,
                                                                      0x0000000000000080,
                                                                      0x0000000000000040,
                                                                      0x0000000000000020,
                                                                      0x0000000000000010,
                                                                      0x0000000000000008,
                                                                      0x0000000000000004,
                                                                      0x0000000000000002,
                                                                      0x0000000000000001,
                                                                      0x0000000000000000 };

        /// <summary>
        /// Bitwise complement of the walking-ones table within 16 bits: all ones at both ends, with
        /// one 0 walking from bit 15 down to bit 0.
        /// </summary>
        protected static readonly UInt64[] DC16BitWalkingZerosVals = { 0x000000000000FFFF,
                                                                       0x0000000000007FFF,                                                                      
                                                                       0x000000000000BFFF,
                                                                       0x000000000000DFFF,
                                                                       0x000000000000EFFF,
                                                                       0x000000000000F7FF,
                                                                       0x000000000000FBFF,
                                                                       0x000000000000FDFF,
                                                                       0x000000000000FEFF,
                                                                       0x000000000000FF7F,
                                                                       0x000000000000FFBF,
                                                                       0x000000000000FFDF,
                                                                       0x000000000000FFEF,
                                                                       0x000000000000FFF7,
                                                                       0x000000000000FFFB,
                                                                       0x000000000000FFFD,
                                                                       0x000000000000FFFE,
                                                                       0x000000000000FFFF };

        /// <summary>
        /// Walks a 1 from bit 5 down to bit 1 only; bit 0 is never driven, and the shift of 1
        /// passed with these tables drops it from the comparison.
        /// </summary>
        protected static readonly UInt64[] DC6BitWalkingOnesVals = { 0x0000000000000000,
                                                                     0x0000000000000020,
                                                                     0x0000000000000010,
                                                                     0x0000000000000008,
                                                                     0x0000000000000004,
                                                                     0x0000000000000002,
                                                                     0x0000000000000000 };

        /// <summary>
        /// Ones on bits 5 to 1 with one of them cleared in turn, framed by 0x3E at both ends.
        /// </summary>
        protected static readonly UInt64[] DC6BitWalkingZerosVals = { 0x000000000000003E,
                                                                      0x000000000000001E,
                                                                      0x000000000000002E,
                                                                      0x0000000000000036,
                                                                      0x000000000000003A,
                                                                      0x000000000000003C,
                                                                      0x000000000000003E };

        /// <summary>
        /// 0x003EFFFF keeps bits 0 to 15 and bits 17 to 21; DoWalkingTests masks both the written
        /// value and the readback with it, so the 6-bit tables, which use only bits 1 to 5, pass
        /// through unchanged.
        /// </summary>
        protected override UInt64 RelevantDcTestBitsMask { get { return 0x003EFFFF; } }


        /// <summary>
        /// Hands the base class a fixed test name and the description lines built by
        /// CreateDescription.
        /// </summary>
        public CPRIAuxIOTester()
            : base("Aux I/O Loopback Test", CreateDescription())
        {
        }

        public bool PerformTest()
        {
            //setup ddss
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x11, 0x1);  //setup some things for reading the reg values found during the test
            //write the AC_On and PLL_OFF bits here and wait for a lock.  Do not put OFF here because we want the output going.
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x8686, 0x6);    //0x0000000000000006 should be hold_adj off with ac_on ON
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x8686, 0x4);    //0x0000000000000004 should be hold_adj off with ac_on ON

            // DDSS Direct Mode, each step is 343.52 Hz
            if (!SelfTestRefClk.setupCpriRefClk(0x6000))  // 24.576 * 1024 = 25165.824  [x6000]
            {
                N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x11, 0x0);   //reset for normal operation
                return false;
            }

            // Fixed 500 ms pause after the clock setup before the inputs are reset; no lock status
            // is read here.
            System.Threading.Thread.Sleep(500);

            // Each input is cleared by writing its bit to 0xFB and then 0, a set-then-release
            // pulse: 0x2 for IN1, 0x8 for IN2, each followed by 10 ms.
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0xFB, 0x2);  //reset IN1 to 0
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0xFB, 0x0);
            System.Threading.Thread.Sleep(10);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0xFB, 0x8);  //reset IN2 to 0
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0xFB, 0x0);
            System.Threading.Thread.Sleep(10); // ensures things are 0

            // First DC pass: writes at 0xE5, reads at 0xE7 and compares all 16 low bits (shift 0);
            // DoDCTests puts the 0x00E0 mode register into DC mode first.
            bool testResult = DoDCTests("AUX I/O Loopback", AuxIO_ModeControlAddress, 0xE5, 0xE7, DC16BitWalkingOnesVals, DC16BitWalkingZerosVals, 0);
            if (testResult == false)
            {
                N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x11, 0x0);   //reset for normal operation
                return false;
            }

            // Second DC pass on 0xE6/0xE8 with shift 1, so readback bit 0 is ignored; e.g. writing
            // 0x02 and reading 0x03 still matches because both shift to 0x01.
            testResult = DoDCTests("AUX I/O Loopback", AuxIO_ModeControlAddress, 0xE6, 0xE8, DC6BitWalkingOnesVals, DC6BitWalkingZerosVals, 1);
            if (testResult == false)
            {
                N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x11, 0x0);   //reset for normal operation
                return false;
            }

            // reset for normal operation
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x11, 0x0);   //reset for normal operation

            // This point is reached only when both parts passed, so the result is always true
            // here; an early failure restores register 0x11 before it returns.
            return testResult;
        }

        /// <summary>
        /// Variant of the base DoACTest that judges the result from registers 0xE3 and 0xE4 instead
        /// of the status-bits register passed in; a pass needs the status register to read
        /// ACTestDone and no error bits in either register.
        /// </summary>
        protected bool DoThisACTest(string baseTestName, UInt16 modeControlAddress, UInt16 testExecutionAddress, UInt16 statusAddress, UInt16 statusBitsAddress,
                                                int num, UInt64 bitMask)
        {
            bool testSucceed = false;

            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(modeControlAddress, ForwardACMode);  // must set to AC mode
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(testExecutionAddress, ResetACTest);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(testExecutionAddress, StartACTest);

            int delayCounter = 0;
            const int MaxCount = 100;
            // Polls at most 99 times with 10 ms sleeps: the pre-increment stops the loop once the
            // counter reaches 100, and any status other than ACTestInProgress ends it early.
            while ((++delayCounter < MaxCount) && (N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegRead(statusAddress) == ACTestInProgress))
                Thread.Sleep(10);  // delay 10ms between checks for operation to complete, max total wait time may be as much as 1 second

            // A fresh read decides the result, so a done status seen only after the last poll
            // still counts, while any value other than ACTestDone, including one still in
            // progress, fails.
            if (N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegRead(statusAddress) == ACTestDone)
            {
                // Register 0xE3 masked to 16 bits passes only when all of those bits are 0.
                testSucceed = FindCpriAuxIoErrorPins(N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegRead(0xE3), 16, "Pin", 0xFFFF, 0);   //0003
                // &= on bool does not short-circuit, so 0xE4 is read even after 0xE3 fails; its
                // mask 0x3E limits the check to bits 1 to 5, so a set bit 0 is ignored.
                testSucceed &= FindCpriAuxIoErrorPins(N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegRead(0xE4), 6, "Pin", 0x3E, 0x10);  //0004
            }
            else
                testSucceed = false;

            return testSucceed;
        }

        /// <summary>
        /// Passes only when all 16 low bits are set, via FindErrPins; e.g. 0xFFFF passes and 0xFFFE
        /// fails.
        /// </summary>
        protected bool GenerateAcTestErrPins(UInt64 statusBits)
        {
            return FindErrPins(statusBits, 16, "Pin");
        }


        /// <summary>
        /// Masks the status with maskedBits, then scans the lowest numOfBitsToCheck bits and passes
        /// only when none is set; once a set bit is seen the result stays false for the rest of the
        /// scan. Example: 0x0104 with mask 0xFFFF and 16 bits fails on bit 2, while 0x0001 with
        /// mask 0x3E passes because bit 0 is masked off. A count of 0 passes.
        /// </summary>
        protected bool FindCpriAuxIoErrorPins(UInt64 statusBits, int numOfBitsToCheck, string bitName, UInt64 maskedBits, int offset)
        {
            UInt64 bitPattern = 0x0000000000000001;
            bool passed = true;
            statusBits &= maskedBits;

            for (int i = 0; i < numOfBitsToCheck; i++)
            {
                bool loopPassed = ((statusBits & bitPattern) == 0) ? true : false;
                passed = passed ? loopPassed : false;
                bitPattern <<= 1;
            }

            return passed;
        }





        /// <summary>
        /// Builds the description handed to the base constructor, one string per line with empty
        /// strings between paragraphs.
        /// </summary>
        static string[] CreateDescription()
        {
            string[] sa = 
            {
                "The Aux IO Loopback Test is a 4-part test. This test passes if "
                    + "all 4 parts pass otherwise it fails. This test also fails "
                    + "if any exceptions are thrown.",
                string.Empty,	
                "Part 1: Compares loopback walking 1’s and 0’s "
                    + "on the least significant 16 bits of"
                    + "Aux IO. If the comparisons succeed this "
                    + "passes, otherwise it fails.",
                string.Empty,
                "Part 2: Compares loopback walking 1's and 0's on the "
                    + "most significant 6 bits of Aux IO. If the comparisons "
                    + "succeed this passes, otherwise it fails.",
                string.Empty,
                "Part 3: Write a PN sequence with CRC to Aux IO. "
                    + "Reads back from Aux IO. If the CRC matches the "
                    + "expected this part passes, otherwise it fails.",
                string.Empty,
                "Notes:",
                "This test requires an appropriate loopback fixture to be " 
                    + "connected.",
                string.Empty,
                "The Aux IO test is unidirectional.",
                "All test parts write to (most significant to least significant): "
                    + "EN_1, EN_0, CNTRL_3, CNTRL_1, CNTRL_2, GCLK_IN, " 
                    + "AUX_IO 15 - 0.",
                "               readback from: "
                    + "EN_3, EN_2, CNTRL_5, CNTRL_4, CNTRL_0, " 
                    + "GCLK_OUT, AUX_IO 31 - 16.",
                string.Empty,
                "The least significant bit is the far right and it corresponds to line 0.",
                "For more details click on the N5101-63001 First Power Up & Circuit Basics link."
            };
            return sa;
        }




        /// <summary>
        /// Opposite sense to FindCpriAuxIoErrorPins: passes only when every one of the lowest
        /// numOfBitsToCheck bits is set; a count of 0 passes, and the scan continues past the first
        /// clear bit without changing a false result.
        /// </summary>
        protected bool FindErrPins(UInt64 statusBits, int numOfBitsToCheck, string bitName)
        {
            UInt64 bitPattern = 0x0000000000000001;
            bool passed = true;
            for (int i = 0; i < numOfBitsToCheck; i++)
            {
                bool loopPassed = ((statusBits & bitPattern) == 0) ? false : true;
                passed = passed ? loopPassed : false;
                bitPattern <<= 1;
            }

            return passed;
        }
    }
}

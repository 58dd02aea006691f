/*
 * Programs clock registers through the engine's static U2RegWrite and checks a status bit with
 * U2RegRead. setupCpriRefClk first calls setupOldCpriPLL, then writes groups of registers with 1
 * ms pauses, writing the caller's clk value last. It then waits 200 ms and polls bit 0 of register
 * 0x98 up to five times. PMCSSerdesTest calls it with 0x6000 before each of its two
 * clock-dependent stages.
 */
using System.Windows.Forms;

namespace Agilent.BasebandStudio.N5103.HardwareSystem
{
    class SelfTestRefClk
    {
        internal SelfTestRefClk()
        {
        }

        /// <summary>
        /// PLL 0 takes the index 0 written just before its value. PLLs 1 to 3 each get their index
        /// written to 0x9a first, then their value to 0x9b, with a 1 ms pause after every write.
        /// </summary>
        static private void setupOldCpriPLL()
        {

            // clock gen is already alive and everything necessary
            // should be enabled..

            // a new style MCM ONLY requires the PLL, uses "old" naming convention
            //
            // set PLL into reset
            //
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x9a, 0);
            System.Threading.Thread.Sleep(1);

            //
            // PLL 0 prog
            //
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x9b, 8392);
            System.Threading.Thread.Sleep(1);

            //
            // PLL 1 prog
            //
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x9a, 1);
            System.Threading.Thread.Sleep(1);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x9b, 2880);
            System.Threading.Thread.Sleep(1);

            //
            // PLL 2 prog
            //
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x9a, 2);
            System.Threading.Thread.Sleep(1);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x9b, 61640);
            System.Threading.Thread.Sleep(1);

            //
            // PLL 3 prog
            //
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x9a, 3);
            System.Threading.Thread.Sleep(1);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x9b, 3072);
            System.Threading.Thread.Sleep(1);

            // set pll 0 to ref clk
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x99, 1806);

            return;

        }


        /// <summary>
        /// clk is written unchanged to 0x9d as the last programming step, right after 0x9e is set
        /// to 1.
        /// </summary>
        static internal bool setupCpriRefClk(ulong clk)
        {
            int timer;
            ulong pllstatus;

            // setup previous PLL and dib cpri clks
            setupOldCpriPLL();
            System.Threading.Thread.Sleep(1);

            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x9c, 0);

            System.Threading.Thread.Sleep(1);

            // Set ATT564 to lane 0  
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x9e, 0x3);
            System.Threading.Thread.Sleep(1);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x9d, 0xe024);
            System.Threading.Thread.Sleep(1);

            // Program VCO
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x9c, 0x0);
            System.Threading.Thread.Sleep(1);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x9e, 0x0);
            System.Threading.Thread.Sleep(1);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x9d, 0xc8);
            System.Threading.Thread.Sleep(1);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x9c, 0x0);
            System.Threading.Thread.Sleep(1);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x9e, 0x1);
            System.Threading.Thread.Sleep(1);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(0x9d, clk);

            // let PLL lock
            System.Threading.Thread.Sleep(200);

            // check lock bit
            timer = 0;
            // Seeded with 1 so the loop body runs at least once.
            pllstatus = 1;
            // The worst case is 200 ms plus five 1 ms waits. If the first read has bit 0 clear,
            // the loop stops with timer at 1. If all five reads have it set, timer reaches 5 and
            // pllstatus stays 1.
            while ((pllstatus != 0) && (timer < 5))
            {
                System.Threading.Thread.Sleep(1);
                pllstatus = N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegRead(0x98);
                pllstatus &= 1;
                timer++;
            }

            // The result follows bit 0 of the last read: set gives true, clear gives false.
            if (pllstatus != 0)
                return true;
            else
                return false;
        }
    }
}

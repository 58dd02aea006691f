using System;
namespace Agilent.BasebandStudio.N5103.HardwareSystem
{
    internal class TISerdesTest
    {
        const UInt16 ModeSelectControl = 192;
        const UInt16 LossOfSignalControl = 193;
        const UInt16 SyncEnableControl = 194;
        const UInt16 SyncPassControl = 195;
        const UInt16 LoopEnableControl = 196;
        const UInt16 PRBSEnableControl = 197;
        const UInt16 EnableControl = 198;
        const UInt16 EightBTenBControl = 199;
        const UInt16 ACControl = 200;
        const UInt16 StatusControl = 201;
        const UInt16 ErrorControl = 202;


        /// <summary>
        /// Element i has exactly i bits set, from 0 up to 10 within a 10-bit field. The loop below
        /// relies on this because it compares the population count of the readback against the
        /// index i, not against the written value. Each value fills ones up from bit 0, so 7 =
        /// 0b111 is index 3.
        /// </summary>
        static UInt64[] testarray1 = { 0,1,3,7,15,31,63,127,255,511,1023};
        /// <summary>
        /// Same population-count rule as testarray1, but the ones fill down from bit 9. For
        /// example, 896 = 0b1110000000 has 3 bits set at index 3. Together the two tables walk ones
        /// in from each end of the 10 lines.
        /// </summary>
        static UInt64[] testarray2 = { 0, 512, 768, 896, 960, 992, 1008, 1016, 1020, 1022, 1023 };              

        internal TISerdesTest()
		{
			// The array returned by CreateDescription is not kept here.
			CreateDescription();
		}
        
        internal bool PerformTest()
        {
            //Set up the clock here
            //Clear reset for CPRI
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(17, 1); //Normal operation
            //Write register 34438 twice
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(34438, 6); //Normal operation
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(34438, 4); //Normal operation

            //Enable TI serdes
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(ModeSelectControl, 1);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(203, 1);  //N5103A in Test Mode
            // Stops here if the reference clock cannot be set up. The writes made to registers 17,
            // 34438, 192 and 203 before this point stay in effect.
            Boolean bPass = SelfTestRefClk.setupCpriRefClk(24576);
            if (bPass == false)
                return bPass;
            //Wait a while
            System.Threading.Thread.Sleep(100);
            //Set the generator enable
            UInt64 SerdesEnableRegister = N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegRead(EnableControl);
            // Read-modify-write sets only bit 0, so other bits already in register 198 are kept.
            SerdesEnableRegister = SerdesEnableRegister | 0x1;
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(EnableControl, SerdesEnableRegister);
            // Waits 500 ms after enabling the generator so it is running before the reset pulses.
            System.Threading.Thread.Sleep(500);
            //Reset the generator logic block
            //Set and then free the reset line
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(251, 2);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(251, 0);
            System.Threading.Thread.Sleep(10);
            //Set and then free the w registers
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(251, 4);
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(251, 0);
            System.Threading.Thread.Sleep(10);
            //Set the start generator bit
            UInt64 SerdesLoopRegister = N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegRead(LoopEnableControl);
            // Read-modify-write sets only bit 0 of register 196 and preserves the other bits.
            SerdesLoopRegister = SerdesLoopRegister | 0x1;
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(LoopEnableControl, SerdesLoopRegister);
            System.Threading.Thread.Sleep(10);

            //Set the bypass 8B10B
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(EightBTenBControl, 0);
            System.Threading.Thread.Sleep(10);

            //Clear the AC coupling
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(ACControl, 0);

        
            for (int i = 0; i < testarray1.Length; i++ )
            {
            
                //Set the GPIO settings for forward test
                N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(205, testarray1[i]);
                // Waits 100 ms after each write so the lines settle before register 207 is
                // sampled.
                System.Threading.Thread.Sleep(100);
                
                //Read the GPIO settings out
                UInt64 return_val1 = N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegRead(207);
                //Check and see if the registers are as desired
                int checkbits1 = 0;
                // Only the low 10 bits of the readback are counted, matching the 10-bit patterns.
                // Any higher bits returned by register 207 are ignored. For example, a readback of
                // 0x47 has four low bits set, so the check passes only when i is 4.
                for (int j = 0; j < 10; j++ )
                {
                    checkbits1 += (int)(return_val1 & 0x1);
                    return_val1 = return_val1 >> 1;
                }
                //Finish the check and add up the 1 bits in the return values
                if (checkbits1 != i)
                {
                    return false;
                }
            }
				
            // Same readback check as the first table. Here the set bits grow from bit 9 downward.
            for (int i = 0; i < testarray2.Length; i++)
            {
                //Set the GPIO settings for forward test
                N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(205, testarray2[i]);
                System.Threading.Thread.Sleep(100); 

                //Read the GPIO settings out
                UInt64 return_val1 = N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegRead(207);
                //Check and see if the registers are as desired
                int checkbits1 = 0;
                for (int j = 0; j < 10; j++)
                {
                    checkbits1 += (int)(return_val1 & 0x1);
                    return_val1 = return_val1 >> 1;
                }
                //Finish the check and add up the 1 bits in the return values
                if (checkbits1 != i)
                {
                    return false;
                }
            }



        
            //Set the PRBS mode
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(ModeSelectControl, 1);
            //Enable looping on the drive
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(LoopEnableControl, 1);
            //Enable the PRBS stuff
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(PRBSEnableControl, 1);
            // Gives the looped pattern 1 s to reach sync before bit 0 of register 195 is checked.
            System.Threading.Thread.Sleep(1000);

            //Check if the status positive is high
            UInt64 return_val2 = N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegRead(SyncPassControl);
            // Only bit 0 of register 195 is the sync flag. A value of zero means sync was not
            // reached, and the test fails.
            return_val2 = return_val2 & 0x1;
            if (return_val2 == 0)
            {
                return false;
            }

            //For cleanliness
            //Disable the PRBS stuff
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(PRBSEnableControl, 0);

            //back to ctci mode
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(ModeSelectControl, 1);
            //Enable looping on the drive
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(LoopEnableControl, 1);

            //Back to 8B10B mode
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(EightBTenBControl, 0);
            //Set the PRBS enable bit
            UInt64 SerdesPRBSRegister = N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegRead(PRBSEnableControl);
            // ORs bit 0 into the current contents instead of overwriting the register.
            SerdesPRBSRegister = SerdesPRBSRegister | 0x1;
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(PRBSEnableControl, SerdesPRBSRegister);
            //Ok now set things up for AC coupling mode
            //Set the AC coupling
            UInt64 SerdesACRegister = N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegRead(ACControl);
            // Clears bit 0 to select the AC coupling mode. The 16-bit mask also drops any bits
            // above bit 15 of the value read back.
            SerdesACRegister = SerdesACRegister & 0xFFFE;
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(ACControl, SerdesACRegister);

            //Set the error count mask to 1
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(204, 1);

            //Set clear counter value to 1
            SerdesACRegister = SerdesACRegister | 0x1;
            // Sets bit 0 again on the same value written just before. The 0 then 1 sequence is
            // what drives the clear counter.
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(ACControl, SerdesACRegister);
        
           
            //Check if the status registers are done
            int MaxTicks = 0;
            // Polls register 201 every 10 ms, at most 100 times, which gives roughly a 1 s
            // ceiling. The loop ends early as soon as the status becomes nonzero.
            while (MaxTicks < 100 && N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegRead(StatusControl) == 0)
            {
                System.Threading.Thread.Sleep(10);
                MaxTicks++;
            }

            //Should not get this far if we didnt pass yet
            if (N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegRead(StatusControl) == 0)
            {
                return false;
            }
            
            //Read the input on the positive line to make sure it is still high
            return_val2 = N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegRead(SyncPassControl);
            return_val2 = return_val2 & 0x1;

            //Read the error count
            UInt64 ErrorCount1 = N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegRead(ErrorControl);
            // XOR with 0x3FF inverts the low 10 bits, so the counter is treated as reading all
            // ones when there are no errors. A raw 0x3FF gives 0, while a raw 0x3FE gives 1. Bits
            // above bit 9 are kept as they are.
            ErrorCount1 = ErrorCount1 ^ 0x3FF;
            
            //Reset the error counter
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(204, 0);

            if (return_val2 == 1)
            {
                if (ErrorCount1 != 0x0)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        	//Clean up by disabling the drive
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(PRBSEnableControl, 0);
        
            //Leave out of test mode
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(ModeSelectControl, 1);
            // Writing 0 to register 17 undoes the write of 1 made at the start. This runs only
            // when every check has passed.
            N5101A_N5103A_HwSystem_SelfTestsEngine.U2RegWrite(17, 0);

            return true;

		}
        
        static string[] CreateDescription()
		{
			// Twenty fixed slots. The empty-string entries act as blank separator lines between
			// the parts.
			string[] description = new string[20];
			
			description[0] = "GP I/O Loopback Test is a 6-part test. This test passes if all 6 parts pass otherwise it fails. This test also fails if any exceptions are thrown.";
			
			description[1] = string.Empty;
			
			description[2] = "Part 1: Compares forward walking 1’s and 0’s written to the 8-signal set and the read back values. The values are written to lines 23 to 16 and read back from lines 15 to 8. If the comparisons succeed this part passes, otherwise it fails.";
			
			description[3] = string.Empty;
			
			description[4] = "Part 2: Compares reverse walking 1’s and 0’s written to the 8-signal set and the read back values. The values are written to lines 15 to 8 and read back from lines 23 to 16. If the comparisons succeed this part passes, otherwise it fails.";
			
			description[5] = string.Empty;
			
			description[6] = "Part 3: Compares forward walking 1’s and 0’s written to the 4-signal set and the read back values. The values are written to lines 7 to 4 and read back from lines 3 to 0.  If the comparisons succeed this part passes, otherwise it fails.";
			
			description[7] = string.Empty;
			
			description[8] = "Part 4: Compares reverse walking 1’s and 0’s written to the 4-signal set and the read back values. The values are written to lines 3 to 0 and read back from lines 7 to 4.  If the comparisons succeed this part passes, otherwise it fails.";
			
			description[9] = string.Empty;
			
			description[10] = "Part 5: Compares the write and read back of a PN sequence with CRC on the lines in the forward direction. The values are written to 23 to 16 & 7 to 4 and read back from 15 to 8 & 3 to 0. If the comparisons succeed this part passes, otherwise it fails. Errors are reported only on the input line.";
			
			description[11] = string.Empty;
			
			description[12] = "Part 6: Compares the write and read back of a PN sequence with CRC on the lines in the reverse direction. The values are written to 15 to 8 & 3 to 0 and read back from 23 to 16 & 7 to 4. If the comparisons succeed this part passes, otherwise it fails. Errors are reported only on the input line.";
			
			description[13] = string.Empty;
			
			description[14] = "Notes:";

			description[15] = "This test requires an appropriate loopback fixture to be connected.";
			
			description[16] = string.Empty;
			
			description[17] = "The least significant bit is the far right and it corresponds to line 0.";
			
			description[18] = "The line numbers correspond to the numbers used on the schematics.";
			
			description[19] = "For more details click on the N5101-63001 First Power Up & Circuit Basics link.";

			 return description;
		}
    }
}

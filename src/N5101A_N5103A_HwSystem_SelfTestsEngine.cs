namespace Agilent.BasebandStudio.N5103.HardwareSystem
{
    using System;
    using System.Reflection;
	using Agilent.BasebandStudio.N5101A;
    using N5101A = Agilent.BasebandStudio.N5101A;
    using System.Drawing;
    using System.IO;
    using System.Threading;

    /// <summary>
    /// Self-test and troubleshooting engine for the two-card system. Tests share one static
    /// session, so they must not run concurrently.
    /// </summary>
    public class N5101A_N5103A_HwSystem_SelfTestsEngine : Agilent.BasebandStudio.HwSystem.N5101A_HwSystem_SelfTestsEngine
	{


        #region constants
        /// <summary>
        /// Test indices used by every per-test switch; Connections_Test is the combined entry test,
        /// so five indices exist against four troubleshooting tests.
        /// </summary>
        const int Connections_Test = 0;
        const int HgConfiguration_Test = 1;
        const int EnigmaConfiguration_Test = 2;
        const int Auxio_Test = 3;
        const int Serdes_Test = 4;
        #endregion

        #region local variables
        /// <summary>
        /// Counts tests after the entry test; GetProbableCauseOfFailure expects results for all
        /// five indices.
        /// </summary>
        private int m_numberOfTroubleshootingTests = 4;
        private N5101A_N5103A_HwSystem _hwSystem;
		/// <summary>
		/// Static and shared by all register helpers; each Run method replaces and closes it, so a
		/// nested call closes the caller's session.
		/// </summary>
		private static N5101ASession _session;
		private static IAsyncResult _iasrWrite;
		private static IAsyncResult _iasrRead;
        #endregion

        #region constructor
        public N5101A_N5103A_HwSystem_SelfTestsEngine(N5101A_N5103A_HwSystem hwSystem):base (hwSystem)
        {
            _hwSystem = hwSystem;
        }
        #endregion

        #region Private Methods and Properties
        private string N5103ADescription
        {
            get
            {
                if (m_hwSystem == null)
                {
                    return null;
                }

                // m_hwSystem comes from the base class; a different system type would make the
                // cast null and throw here.
                return (m_hwSystem as N5101A_N5103A_HwSystem).N5103ADescription;
            }//end get
        }//end N5103ADescription
        #endregion

        #region Publicly available List of components being tested...
        public override string[] GetSelfTestsSetupInstructions()
        {
            string[] instructions = new string[1];
            instructions[0] = "Press the Next button to begin running the self-tests.";
            return instructions;

        }//end GetSelfTestsSetupInstructions

        public override string GetSelfTestsSetupDiagram()
        {
            return "Agilent.BasebandStudio.N5103.Hardware.N5101A_N5103A_HwSystem_SelfTests.jpg";
        }
        //end GetSelfTestsSetupDiagram

        internal Image GetSelfTestsSetupDiagramImage()
        {
            Image image = null;
            Assembly assembly = this.GetType().Assembly;
            string strImageResourcePath = this.GetSelfTestsSetupDiagram();
            // The image reads from its stream for as long as it lives, so the stream stays open.
            Stream iStream = assembly.GetManifestResourceStream(strImageResourcePath);
            try
            {
                image = Image.FromStream(iStream);
            }
            catch { }
            return image;
        } //end  GetSelfTestsSetupDiagramImage 
        #endregion

        #region Publicly available N5103 setup instructions & whatnot...
        public override void StartTroubleshootingTests()
        {
            // show that the card is in use...
            this.SetN5101ALed(true);
        }
        #endregion


        /// <summary>
        /// Blocks until the write completes; requires _session to be open.
        /// </summary>
        public static void U2RegWrite(UInt16 reg, UInt64 val)
        {
            _iasrWrite = _session.BeginWriteU2Register(reg, val, null);
            _session.EndWriteU2Register(_iasrWrite);
        }//end U2RegWrite

        public static UInt64 U2RegRead(UInt16 reg)
        {
            _iasrRead = _session.BeginReadU2Register(reg, null);
            return _session.EndReadU2Register(_iasrRead);
        }


        #region Publicly available List of things to call to test the N5103
        public override bool RunSelfTests()
        {
            return RunN5103ASerdesTest(this.N5101A);
        }

        public override void EndTroubleshootingTests()
        {
            // show that the card is no longer in use...
            this.SetN5101ALed(false);
        }
        #endregion

        #region Troubleshooting Engine...
        public override int GetNumberOfTroubleshootingTests()
        {
            //get the number of tests in a visual sequence order (which might, or might not
            //be the same as the enumerated test sequence (for testing speed))...
            return m_numberOfTroubleshootingTests;
        }//end GetNumberOfTroubleshootingTests

		public override string GetTestDescription(int testNumber)
        {
            // more descriptive intro for a smoother diagnostics procedure...
            string testDescription = "Troubleshooting Test " + testNumber + " of " + m_numberOfTroubleshootingTests + ":  ";

            switch (testNumber)
            {
                        // Replaces the numbered prefix rather than appending, since this entry is
                        // the self-test intro, not a troubleshooting step.
                        case Connections_Test: testDescription = "System Self-Tests:  N5101A PCI card, " + N5103ADescription;
                            break;
                        case HgConfiguration_Test: testDescription += "N5101A PCI card communication test.";
                            break;
                        case EnigmaConfiguration_Test: testDescription += (N5103ADescription + " communication test.");
                            break;
                        case Auxio_Test: testDescription += "N5101A to N5103A PCI card, AUXIO Cable Loopback Test";
                            break;
                        case Serdes_Test: testDescription += "N5103A PCI card, Internal SERDES Loopback Test";
                            break;
            }//end switch block

            return testDescription;

        }//end GetTestDescription

		public override string GetTestDiagram(int testNumber)
		{
            return "Agilent.BasebandStudio.Hardware.N5101A_N5103A_HwSystem.jpg";
        }

		public override string[] GetTestInstructions(int testNumber)
        {
            string[] testInstructions = null;

            switch (testNumber)
            {
                case Connections_Test:
                    testInstructions = new string[] { "This test will check the N5101A and N5103A", "and detmine if further troubleshooting is", "necessary.", "\nPress the Next button to run the self-tests." };
                    break;
                case HgConfiguration_Test:
                    testInstructions = new string[] { "Verify the N5101A card can be configured.", "\nPress the Next button to run the test." };
                    break;
                case EnigmaConfiguration_Test:
                    testInstructions = new string[] { "Verify the N5103A card can be configured.", "\nPress the Next button to run the test." };
                    break;
                case Auxio_Test:
                    testInstructions = new string[] { "Run a loopback between the N5101A and", "N5103A card via the AUXIO cables.", "\nPress the Next button to run the test." };
                    break;
                case Serdes_Test:
                    testInstructions = new string[] { "Run an internal SERDES loopback test on", "both SERDES chips on the N5103A card.", "\nPress the Next button to run the test." };
                    break;
            }//end switch block

            return testInstructions;

        }//end GetTestInstructions

        public override string GetTestRepeatInstruction(int testNumber)
        {
            // Callers rely on a non-null string, so return empty rather than null.
            return "";
        }//end GetTestRepeatInstruction

        public override bool RunTest(int testNumber)
        {
			bool testResult = false;
            N5101A_N5103A_HwSystem_TestIOConnections testIOConnections;
			switch( testNumber )
			{
			case Connections_Test : 
				testIOConnections = new N5101A_N5103A_HwSystem_TestIOConnections();
				testIOConnections.HwSystem = m_hwSystem;
				// The SERDES test runs only if the connections pass, so a connection failure skips
				// loading the images.
				testResult = testIOConnections.TestIOConnections();
				if (testResult)
				{
					testResult = RunN5103ASerdesTest(this.N5101A);
				}
				break;
			case HgConfiguration_Test :
				testResult = TestN5101AConnection(this.N5101A);
				break;
			case EnigmaConfiguration_Test :
				testResult = TestN5103AConnection(this.N5101A);
				break;
			case Auxio_Test :
				testResult = RunN5103AuxIoTest(this.N5101A);
				break;
			case Serdes_Test :
				testResult = RunN5103ASerdesTest(this.N5101A);
				break;
			}
            return testResult;
        }//end RunTest
        #endregion

        #region Add a failure message box...
        public override string GetProbableCauseOfFailure(bool[] testResults)
        {
            bool HgPassed = false;
            bool EnigmaPassed = false;
            bool AuxIoPassed = false;
            bool SerdesPassed = false;

            string causeOfFailure = "Unknown";

            // For this example we have 5 tests
            if (testResults.Length != 5)
            {
                return causeOfFailure;
            }//end if result not 5

            HgPassed = testResults[HgConfiguration_Test];
            EnigmaPassed = testResults[EnigmaConfiguration_Test];
            AuxIoPassed = testResults[Auxio_Test];
            SerdesPassed = testResults[Serdes_Test];

            // Order matters: an N5101A failure explains everything else, and an N5103A failure
            // with both loopbacks passing blames the card rather than the cabling.
            if (false == HgPassed)
            {
                causeOfFailure = "N5101A card is not functioning properly.";
            }//end if Hg failed

            else if (false == EnigmaPassed && true == AuxIoPassed && true == SerdesPassed)
            {
                causeOfFailure = "N5103A card is not functioning properly.";
            }//end if Enigma failed 

            else if (false == EnigmaPassed)
            {
                causeOfFailure = "Either N5103A card or the cabling between N5101A & N5103A cards.\nDouble check the cables are connected properly.";
            }//end 

            else if (false == AuxIoPassed)
            {
                causeOfFailure = "AUXIO cables are not connected properly or are faulty.";
            }//end if AuxIO failed

            else if (false == SerdesPassed)
            {
                causeOfFailure = "Serdes on the N5103A card is not functioning properly.";
            }//end if Serdes failed

            else
            {
                causeOfFailure = "None. All tests passed!";
            }//end else 

            return causeOfFailure;
        }//end GetProbableCauseOfFailure
        #endregion

        #region N5101A-N5102A-N5103A Test Routines

        public bool TestN5101AConnection(N5101AResource n5101A)
		{
            return _hwSystem.TestN5101AConnection();
        }//end TestN5101AConnection

		/// <summary>
		/// Loads the images and runs the AUXIO loopback; each step opens and closes its own
		/// session, so the card is configured twice.
		/// </summary>
		public static bool TestN5103AConnectionNoDramTest(N5101AResource n5101A)
		{
			bool amIN5103A = false;

			try
			{
                    bool loadFpga = RunN5103FpgaLoadTest(n5101A);

                    if (loadFpga)
                    {
                        bool auxio = RunN5103AuxIoTest(n5101A);

                        if (auxio)
                        {
                            amIN5103A = true;
                        }//end if (auxio)
                    }//end if( loadFpga
			}//end inner try
			catch (Exception e)  // should not happen...
			{
				System.Console.WriteLine ( e.Message );
				amIN5103A = false;
			}//end catch()

			return amIN5103A;            
		}//end TestN5103AConnectionNoDramTest

        public static bool TestN5103AConnection(N5101AResource n5101A)
		{
			bool amIN5103A = false;

			try
			{
                    bool auxio = RunN5103AuxIoTest(n5101A);

                    if (auxio)
                    {
                        Agilent.BasebandStudio.HwSystem.DramSize dram = TestForDram(n5101A);
                        System.Console.WriteLine(dram.ToString());
                        // Passes only when the detected DRAM layout matches this exact one; any
                        // other fitting counts as a failure.
                        amIN5103A = (Agilent.BasebandStudio.HwSystem.DramSize.Dimm_1GB_Bank0_2GB_Bank1_1GB_Bank2_2GB_Bank3 == dram);
                    }//end if (auxio)
			}//end inner try
			catch (Exception e)  // should not happen...
			{
				System.Console.WriteLine ( e.Message );
				amIN5103A = false;
			}//end catch()          
			return amIN5103A;            
		}//end TestN5103AConnection

        /// <summary>
        /// These private methods are used to load the image for the tests.
        /// </summary>
        private static void ResetGasket()
        {
            // A high-then-low pulse on the signal; both writes are needed to generate the edge.
            _session.AppSignal3ToU2 = true;
            _session.AppSignal3ToU2 = false;
        }

        private static void LoadCpriImage(bool retried = false)
        {
            // Pull in the CPRI bits embedded in this .exe file...
            Assembly thisExe = Assembly.GetExecutingAssembly();
            System.IO.Stream file = thisExe.GetManifestResourceStream("Agilent.BasebandStudio.N5103.HardwareSystem.cpri_mta.bit");
            long fileLength;
            ulong pad;
            // Rounds the buffer up to a multiple of 8 bytes; a length of 13 gives pad 3 and a
            // buffer of 16, and a length of 16 gives pad 8, which is dropped.
            pad = (8 - ((ulong)file.Length % 8));
            if (pad < 8)
            {
                fileLength = file.Length + (int)pad;
            }
            else
            {
                fileLength = file.Length;
            }

            StreamingBuffer cpriImage;
            try
            {
                cpriImage = _session.AllocStreamingBuffer((int)fileLength);
                // The padding bytes beyond the file length are not read from the stream.
                file.Read(cpriImage.Bytes, cpriImage.Offset, (int)fileLength);
            }
            finally
            {
                if (file != null)
                {
                    file.Close();
                }
            }

            Thread.Sleep(10);

            // Next...we will load the MTA image

            // Bring the Enigma into CPRI mode (should technically be in Cpri configured after MTA?)
            U2RegWrite(17, 1);
            UInt64 resetGasket = 2;
            U2RegWrite(34438, resetGasket); //this seems to be dubious,  this is the ctrl_pin3 register...
            resetGasket = 0;
            U2RegWrite(34438, resetGasket);
            resetGasket = 1;
            U2RegWrite(34438, resetGasket);
            //convoluted CPRI initialization
            U2RegWrite(34695, 3);
            U2RegWrite(16, 3);

            Thread.Sleep(10);

            IAsyncResult iasr = _session.BeginStreamToU2(cpriImage, cpriImage.Offset, cpriImage.Length, null);
            // Waits about one second in 10 ms steps at most; the loop always runs 100 passes but
            // sleeps only while the stream is pending.
            for (int i = 0; i < 100; i++)
            {
                if (!iasr.IsCompleted)
                {
                    Thread.Sleep(10);
                }
            }
            if (iasr.IsCompleted)
            {
                _session.EndStreamToU2(iasr);
            }
            else
            {
                _session.CancelStreamToU2(iasr);
                U2RegWrite(16, 0);
                U2RegWrite(34695, 0);
                U2RegWrite(34438, 0);
                U2RegWrite(34438, 4);
                U2RegWrite(17, 0);
                // A timeout cancels the stream, rolls back the registers and retries once.
                if (!retried)
                {
                    LoadCpriImage(true); // load again
                }
                return; // Try one more time to see if we can load in CPRI mode for just MTA testing...
            }

            // RollBack
            Thread.Sleep(10);
            // Rollback mirrors the setup writes in reverse so the registers end where the retry
            // path leaves them.
            U2RegWrite(16, 0);
            U2RegWrite(34695, 0);
            U2RegWrite(34438, 0);
            U2RegWrite(34438, 4);
            U2RegWrite(17, 0);
        }//end LoadCpriImage

        private static void ConfigureLoopbackImages()
        {
            Assembly thisExe = Assembly.GetExecutingAssembly();

            System.IO.Stream file01 = thisExe.GetManifestResourceStream("Agilent.BasebandStudio.N5103.HardwareSystem.U2_cpri_mta.bit");
            // The configuration image must load before the gasket reset and the strobe on signal
            // 2; LoadCpriImage streams into the configured U2.
            try
            {
                _session.ConfigureU2(file01, (int)file01.Length);
            }
            finally
            {
                file01.Close();
            }

            ResetGasket();

            // Low-high-low gives one clean pulse whatever state the signal was in.
            _session.AppSignal2ToU2 = false;
            _session.AppSignal2ToU2 = true;
            _session.AppSignal2ToU2 = false;

            LoadCpriImage();
        } //end ConfigureLoopbackImages

        /// <summary>
        /// Run both SERDES chip tests in one routine...
        /// </summary>
        /// <param name="n5101A"></param>
        /// <returns></returns>
        public static bool RunN5103ASerdesTest(N5101AResource n5101A)
        {
            bool testResult = false;
            // Cleared first so the finally block does not close a session left over from an
            // earlier test if CreateSession throws.
            _session = null;

            try
            {
                // A session of another type makes the cast null and Open throws; the catch reports
                // this as a failure.
                _session = n5101A.CreateSession() as N5101A.N5101ASession;
                _session.Open();

                // Start the QDSPs & reset the U2...
                ConfigureLoopbackImages();    // step 1: initialize the FPGA...

                TISerdesTest serdesTestTI = new TISerdesTest();

                testResult = serdesTestTI.PerformTest();

                // The second chip is tested only if the first passes; the result reflects the
                // first failure.
                if (testResult)
                {
                    PMCSSerdesTest serdesTestPMCS = new PMCSSerdesTest();

                    testResult = serdesTestPMCS.PerformTest();
                }//end if( test
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception! " + e.Message);
                testResult = false;
            }
            finally
            {
                if (_session != null)
                {
                    _session.Close();
                }//end if session isn't null
            }//end try/catch/finally
            return testResult;
        }//end RunN5103ASerdesTest

        /// <summary>
        /// Runs the AUXIO cable loopback test between the N5101A and the N5103A.
        /// </summary>
        /// <returns></returns>
        public static bool RunN5103AuxIoTest(N5101AResource n5101A)
        {
            bool testResult = false;
            _session = null;

            try
            {
                _session = n5101A.CreateSession() as N5101A.N5101ASession;
                _session.Open();

                // Start the QDSPs & reset the U2...
                ConfigureLoopbackImages();              // step 1: initialize the FPGA...

                CPRIAuxIOTester tester = new CPRIAuxIOTester();

                testResult = tester.PerformTest();

            }//end try
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception! " + e.Message);
                testResult = false;
            }//end catch
            finally
            {
                if (_session != null)
                {
                    _session.Close();
                }
            }//end finally

            return testResult;
        }//end RunN5103AuxIoTest

        /// <summary>
        /// This function loads the FPGA image on the N5103A and then runs
        /// a CPRI self test to ensure the image was loaded.
        /// </summary>
        /// <param name="n5101A"></param>
        public static bool RunN5103FpgaLoadTest(N5101A.N5101AResource n5101A)
        {
            bool testResult = false;
            _session = null;

            try
            {
                _session = n5101A.CreateSession() as N5101A.N5101ASession;
                _session.Open();

                // Start the QDSPs & reset the U2...
                // this load the FPGA...

                ConfigureLoopbackImages();
                // perform the CPRI self test to ensure the FPGA loaded
                testResult = CpriSelfTestN5103Loaded();
            }//end try
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception! " + e.Message);
                testResult = false;
            }//end catch
            finally
            {
                if (_session != null)
                {
                    _session.Close();
                }
            }//end finally
            return testResult;
        }//end RunN5103FpgaLoadTest

        /// <summary>
        /// Turns the TX framer on and off and reads back each time; the image counts as loaded only
        /// if bit 0 follows both writes.
        /// </summary>
        private static bool CpriSelfTestN5103Loaded()
        {
            // selftest into the CPRI TX path loopback
            ulong cpriStat;

            // Reset Gasket
            U2RegWrite(17, 1);

            // Start TX framer
            U2RegWrite(249, 1);

            // Check the status..
            cpriStat = U2RegRead(249);
            cpriStat &= 0x0001;
            if (cpriStat != 0x0001) 
            {
                return false;
            }//end if
            U2RegWrite(249, 0);  // TX Framer back to disabled state
            cpriStat = U2RegRead(249);    // confirm that there are not live loopback...
            U2RegWrite(17, 0);   // rollback 
            // The second read is compared in full, so any set bit fails the check, not just bit 0.
            // If the first check fails, the early return skips the rollback write to register 17.
            if (cpriStat != 0) 
            {
                return false;
            }//end if
            return true;
        }//end CpriSelfTestN5103Loaded

		#endregion
	}
}

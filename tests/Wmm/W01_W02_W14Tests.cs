using System;
using System.Text;
using System.Threading;
using OpenNETCF.WindowsCE.Messaging;
using WeldMonitoringModule;
using Xunit;

namespace Tests.Wmm
{
    /// <summary>W01 start and links, W02 status poll, W14 power-source messages.</summary>
    public class W01_W02_W14Tests : WmmTest
    {
        [Fact]
        public void W01_the_links_come_up_and_a_pc_disconnect_resets_the_module()
        {
            StartModule();
            using (Peer plc = new Peer(PlcPort))
            using (Peer pc = ConnectPc())
            {
                // Once the PC client's link is complete, the PLC gateway hears of it in a CSV frame.
                byte[] csv = plc.Read(8);
                Assert.NotNull(csv);
                Assert.Contains(",", Encoding.ASCII.GetString(csv));
                pc.Send(Frame.Old(GlobalVariables.PCtNode_StatusRequestID, 0));
                Assert.NotNull(pc.WaitFor(1));
                // Drains the power-source messages left from the start, so the wait below sees
                // only what the disconnect sends.
                while (NextPowerSourceMessage(300) != null) { }
            }
            // Closing the PC client makes the module send WMM status 0 to the power source.
            Assert.Equal(new byte[] { 0 }, WaitForPowerSource(GlobalVariables.ItAxE_WMM_StatusID));

            // After the reset the module accepts a new PC client and answers its poll.
            using (Peer again = ConnectPc())
            {
                again.Send(Frame.Old(GlobalVariables.PCtNode_StatusRequestID, 0));
                Assert.NotNull(again.WaitFor(1));
            }
        }

        [Fact]
        public void W01_a_silent_pc_is_dropped_after_three_alive_requests_while_an_answering_opc_gateway_stays()
        {
            StartModule();
            using (Peer opc = new Peer(OpcPort))
            using (Peer pc = ConnectPc())
            {
                // Drops what the start queued for the power source, so the later wait sees only
                // the reset's status.
                while (NextPowerSourceMessage(300) != null) { }
                int opcRequests = 0;
                // Ten seconds is long enough for the silent PC client to miss three alive requests
                // while the OPC gateway keeps answering.
                DateTime end = DateTime.UtcNow.AddSeconds(10);
                while (DateTime.UtcNow < end)
                {
                    Frame f = opc.ReadFrame(500);
                    if (f == null || f.Id != GlobalVariables.NodetOPC_AliveReqID_OLD)
                        continue;
                    opcRequests++;
                    opc.Read(1, 500);    // the OPC frames end in two 0x55 bytes
                    // Answering each alive request keeps the OPC gateway connected through the PC
                    // client's drop.
                    opc.Send(Frame.Old(0x0D, 0));
                }
                Assert.True(opcRequests >= 4, "OPC alive requests: " + opcRequests);
                // The module closed the silent PC client's connection and reset.
                while (pc.ReadFrame(200) != null) { }
                // A socket that polls readable with nothing available has been closed by the
                // module.
                Assert.True(pc.Client.Client.Poll(1000000, System.Net.Sockets.SelectMode.SelectRead) && pc.Client.Available == 0);
                Assert.Equal(new byte[] { 0 }, WaitForPowerSource(GlobalVariables.ItAxE_WMM_StatusID, 100));
                // The OPC gateway is still polled after the PC client is gone.
                Assert.NotNull(opc.WaitFor(GlobalVariables.NodetOPC_AliveReqID_OLD, 3000, false));
            }
        }

        [Fact]
        public void W02_the_status_poll_answers_status_general_specific_and_the_tick()
        {
            StartModule();
            using (Peer pc = ConnectPc())
            {
                pc.Send(Frame.Old(GlobalVariables.PCtNode_StatusRequestID, 0));
                Frame general = pc.WaitFor(1);
                Frame specific = pc.ReadFrame();
                Frame debug = pc.ReadFrame();

                // The whole general status frame is 23 bytes, and its last 8 data characters are
                // the version text.
                Assert.Equal(23, general.Bytes.Length);
                Assert.Equal("04150304", Encoding.ASCII.GetString(general.Data, general.Data.Length - 8, 8));
                Assert.Equal(2, specific.Id);
                Assert.Equal(79, specific.Bytes.Length);
                Assert.Equal(6, debug.Id);
                // month, day, year, second, minute, hour, message type, then the debug text's type and length
                Assert.StartsWith("Tick Diff: ", Encoding.ASCII.GetString(debug.Data, 9, debug.Data[8]));
            }
        }

        [Fact]
        public void W02_a_bad_checksum_is_dropped_and_a_frame_split_across_reads_is_answered_once_whole()
        {
            StartModule();
            using (Peer pc = ConnectPc())
            {
                byte[] bad = Frame.Old(GlobalVariables.PCtNode_StatusRequestID, 0);
                // The changed byte no longer matches the checksum, so the module sends no answer
                // within 1 s.
                bad[5]++;
                pc.Send(bad);
                Assert.Null(pc.WaitFor(1, 1000));

                byte[] poll = Frame.Old(GlobalVariables.PCtNode_StatusRequestID, 0);
                // Three bytes, a 300 ms pause so they arrive as a read of their own, then the last
                // four; the module answers only once all seven are in.
                pc.Send(new byte[] { poll[0], poll[1], poll[2] });
                Thread.Sleep(300);
                pc.Send(new byte[] { poll[3], poll[4], poll[5], poll[6] });
                Assert.NotNull(pc.WaitFor(1));
            }
        }

        [Fact]
        public void W14_each_power_source_message_reaches_the_power_source()
        {
            PowerSourceInterface ps = new PowerSourceInterface("PowerSource");
            // The messages below read these globals, so they are set first.
            GlobalVariables.usJobID = 0;
            GlobalVariables.bCapabilityKey = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray(0, GlobalVariables.CAPABILITY_KEY_LENGTH);
            GlobalVariables.iWorkingWeldNumber = 7;
            GlobalVariables.objWeldProcess.usProcessFault = 0x0102;

            ps.WMM_Status(1);
            ps.TriggerControl(1);
            ps.SendJobID(0x1234);
            ps.ReportWeldResult();
            ps.ClearWeldResult();
            ps.SetCapabilityKey();

            Assert.Equal(new byte[] { 1 }, WaitForPowerSource(GlobalVariables.ItAxE_WMM_StatusID));
            Assert.Equal(new byte[] { 1 }, WaitForPowerSource(GlobalVariables.ItAxE_TorchControl));
            // Job ID 0x1234 goes low byte first: 0x34, 0x12.
            Assert.Equal(new byte[] { 0x34, 0x12 }, WaitForPowerSource(GlobalVariables.ItAxE_AckJobID));
            // Weld number 7 as two bytes, then fault 0x0102 low byte first (2, 1), then four zero
            // bytes.
            Assert.Equal(new byte[] { 7, 0, 2, 1, 0, 0, 0, 0 }, WaitForPowerSource(GlobalVariables.ItAxE_WeldResult));
            // The clear sends another weld result, with byte 2 set to 0.
            Assert.Equal(0, WaitForPowerSource(GlobalVariables.ItAxE_WeldResult)[2]);
            Assert.Equal(Encoding.ASCII.GetBytes("ABCDEFGHIJKLMNOPQRSTUVWXYZ".Substring(0, GlobalVariables.CAPABILITY_KEY_LENGTH)),
                WaitForPowerSource(GlobalVariables.ItAxE_SetCapabilityKey));
        }
    }
}

using System;
using WeldMonitoringModule;
using Xunit;

namespace Tests.Wmm
{
    /// <summary>W01 start and links, W02 status poll, W14 power-source messages.</summary>
    public class W01_W02_W14Tests : WmmTest
    {
        [Fact]
        public void W01_the_pc_link_completes_on_the_alive_answer_and_a_disconnect_resets_it()
        {
            StartModule();
            using (Peer pc = ConnectPc())
            {
                // Part reports are sent only on a complete link; the status poll answers on any.
                pc.Send(Frame.Old(GlobalVariables.PCtNode_StatusRequestID, 0));
                Assert.NotNull(pc.WaitFor(1));
                while (NextPowerSourceMessage(300) != null) { }
            }
            Assert.Equal(new byte[] { 0 }, WaitForPowerSource(GlobalVariables.ItAxE_WMM_StatusID));

            using (Peer again = ConnectPc())
            {
                Assert.NotNull(again);
            }
        }
    }
}

/*
 * Covers the two activation paths that never reach a sensor. A simulated OCT activates with a
 * default config, reports not connected, and answers each query with a fixed fallback. A config
 * whose Type is ETC makes activation fail.
 */
using System.Collections.Generic;
using Aurora.Api.Manager;
using AuroraOCT;
using Xunit;

namespace AuroraOCT.Tests
{
    public class SimulationTests
    {
        [Fact]
        public void SimulatedOctActivatesWithoutDriverAndAnswersFallbacks()
        {
            var oct = new OCT("oct", isSimul: true);

            Assert.Equal(0, oct.Activate(new OCTConfig()));
            Assert.True(oct.IsActivated);
            Assert.True(oct.IsSimul);

            Assert.False(oct.GetConnected());
            Assert.Equal(-1, oct.AddWorkPieceID("1"));
            Assert.Equal(-1, oct.GetStatus());
            Assert.Equal("0", oct.GetKHD_AVG());
            Assert.Null(oct.GetKHD_Total());
            // The fallbacks differ by call: -1 for commands, "0" for KHD text, null for lists, and
            // -17000 for get_serial_number.
            Assert.Equal(-17000, oct.get_serial_number("1", out string serial));
            Assert.Equal("", serial);
            Assert.Equal(3, oct.get_last_job_result(out List<string> results));
            Assert.Null(results);
            Assert.Equal(0, oct.Deactivate());
        }

        [Fact]
        public void EtcTypeFailsActivation()
        {
            var oct = new OCT("oct", isSimul: false);

            Assert.Equal(-1, oct.Activate(new OCTConfig { Type = eOCTType.ETC }));
            Assert.False(oct.IsActivated);
        }
    }
}

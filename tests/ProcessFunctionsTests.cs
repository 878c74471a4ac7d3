/*
 * Checks ProcessFunctions against StandIn processes: pattern search over the image, reads and
 * writes through handles opened with given access rights, and lookups of windows, modules, client
 * size and process ids.
 */
using System;
using Library.Process;
using Xunit;

namespace Fixer.Tests
{
    public class ProcessFunctionsTests
    {
        /// <summary>
        /// VMOperation, VMRead and VMWrite together; the read-only handle below leaves out VMWrite.
        /// </summary>
        private static readonly ProcessFunctions.ProcessAccess ReadWrite = ProcessFunctions.ProcessAccess.VMOperation | ProcessFunctions.ProcessAccess.VMRead | ProcessFunctions.ProcessAccess.VMWrite;

        [Fact]
        public void FindInMemoryReturnsTheFirstMatchWithWildcardsOrZero()
        {
            using (StandIn game = new StandIn("scanned", "+0x2000 bytes 7D 01 F3 0F 10", "+0x3000 bytes 7D 02 F3 0F 10"))
            {
                int size = ProcessFunctions.GetBaseSize(game.Pid);
                // The image mapped at Base is at least 0x4000000 bytes, so the search range covers
                // both runs.
                Assert.True(size >= 0x4000000);
                // ?? matches any byte, so both runs match, and the lower one at 0x2000 is
                // returned.
                Assert.Equal(StandIn.Base + 0x2000, ProcessFunctions.FindInMemory(game.Pid, (IntPtr)StandIn.Base, size, "7D??F30F10"));
                // A pattern with no match gives 0.
                Assert.Equal(0, ProcessFunctions.FindInMemory(game.Pid, (IntPtr)StandIn.Base, size, "7D??F30F11"));
            }
        }

        [Fact]
        public void FailedReadsGiveZerosAndWritesNeedWriteAccess()
        {
            using (StandIn game = new StandIn("guarded", "+0x100 int 1234"))
            {
                IntPtr readOnly = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VMOperationAndRead, false, game.Pid);
                Assert.Equal(1234, ProcessFunctions.ReadMemory<int>(readOnly, (IntPtr)(StandIn.Base + 0x100)));
                // A write through the read-only handle returns false and leaves 1234 in place.
                Assert.False(ProcessFunctions.WriteMemory(readOnly, (IntPtr)(StandIn.Base + 0x100), 99));
                Assert.Equal(1234, game.Int(StandIn.Base + 0x100));

                // The read at 0x10 fails; the bytes come back zeroed and the float as 0f.
                Assert.Equal(new byte[4], ProcessFunctions.ReadMemory(readOnly, (IntPtr)0x10, 4));
                Assert.Equal(0f, ProcessFunctions.ReadMemory<float>(readOnly, (IntPtr)0x10));

                IntPtr handle = ProcessFunctions.OpenProcess(game.Pid, ReadWrite);
                Assert.True(ProcessFunctions.WriteMemory(handle, (IntPtr)(StandIn.Base + 0x100), 99));
                Assert.Equal(99, game.Int(StandIn.Base + 0x100));
            }
        }

        [Fact]
        public void WindowsModulesAndClientSizeAreFound()
        {
            using (StandIn game = new StandIn("windowed", "window 3840 1024 Some Class|Some Title", "module gamex86.dll 0x20000000 0x100000"))
            {
                // A process is matched by name and title or by class and title, with null leaving
                // that field out. A name that does not match gives 0.
                Assert.Equal(game.Pid, ProcessFunctions.GetProcessIdFromWindow("windowed", null, "Some Title"));
                Assert.Equal(game.Pid, ProcessFunctions.GetProcessIdFromWindow(null, "Some Class", "Some Title"));
                Assert.Equal(0, ProcessFunctions.GetProcessIdFromWindow("other", "Some Class", null));
                // The module line's base address, 0x20000000, is found by name.
                Assert.Equal(0x20000000, ProcessFunctions.GetModuleAddress(game.Pid, "gamex86.dll"));
                // The client rectangle is the window line's 3840 × 1024, at origin 0,0.
                Assert.Equal(new System.Drawing.Rectangle(0, 0, 3840, 1024), ProcessFunctions.GetClientSize(game.Pid));
                Assert.Equal(game.Pid, ProcessFunctions.GetProcessID("windowed"));
            }
        }
    }
}

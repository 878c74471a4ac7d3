/*
 * Locates a game process by executable name or by the window it owns, finds where its main module
 * or a named module is loaded, and reads, writes, allocates and reprotects memory inside it
 * through kernel32 and user32 calls. Callers obtain a process id, open a handle with the access
 * they need, pass that handle to the memory methods and release it with CloseMemory; FindInMemory
 * runs that open, read and close cycle itself. Lookups report a miss as 0, reads as zeroed bytes
 * or default(T), and writes as false. No state is kept between calls.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Library.Process
{
    /// <summary>
    /// Finds a game's process and reads and writes its memory through kernel32 and user32.
    /// Addresses are 32-bit, as the games are.
    /// </summary>
    public static class ProcessFunctions
    {
        /// <summary>
        /// Access rights for OpenProcess; many names alias the same three bits, so any spelling
        /// yields the same handle rights.
        /// </summary>
        [Flags]
        public enum ProcessAccess
        {
            VM_OPERATION = 0x0008,
            VM_READ = 0x0010,
            VM_WRITE = 0x0020,
            PROCESS_VM_OPERATION = VM_OPERATION,
            PROCESS_VM_READ = VM_READ,
            PROCESS_VM_WRITE = VM_WRITE,
            VMOperation = VM_OPERATION,
            VMRead = VM_READ,
            VMWrite = VM_WRITE,
            VmOperation = VM_OPERATION,
            VmRead = VM_READ,
            VmWrite = VM_WRITE,
            VMOperationAndRead = VM_OPERATION | VM_READ,
            PROCESS_READ = VM_READ,
            /// <summary>
            /// Writing needs the operation bit as well as the write bit, so this mask carries both.
            /// </summary>
            PROCESS_WRITE = VM_OPERATION | VM_WRITE,
            AllAccess = 0x1F0FFF,
            FullAccess = AllAccess
        }

        public enum MemoryProtection
        {
            EXECUTE_READWRITE = 0x40
        }

        private const int MEM_COMMIT = 0x1000;
        private const int MEM_RESERVE = 0x2000;

        #region Windows API

        /// <summary>
        /// The renamed entry point lets the public OpenProcess wrappers keep the Windows name;
        /// SetLastError keeps the error code for Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "OpenProcess", SetLastError = true)]
        private static extern IntPtr NativeOpenProcess(ProcessAccess access, bool inheritHandle, int processId);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool ReadProcessMemory(IntPtr handle, IntPtr address, byte[] buffer, int size, out int read);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool WriteProcessMemory(IntPtr handle, IntPtr address, byte[] buffer, int size, out int written);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr VirtualAllocEx(IntPtr handle, IntPtr address, int size, int allocationType, MemoryProtection protection);

        [DllImport("kernel32.dll", EntryPoint = "VirtualProtectEx", SetLastError = true)]
        private static extern bool NativeVirtualProtectEx(IntPtr handle, IntPtr address, int size, MemoryProtection protection, out MemoryProtection oldProtection);

        /// <summary>
        /// CharSet.Unicode binds the wide-character FindWindow; a null class or title is passed as
        /// a null pointer.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string className, string windowTitle);

        [DllImport("user32.dll")]
        private static extern int GetWindowThreadProcessId(IntPtr window, out int processId);

        [DllImport("user32.dll")]
        private static extern bool GetClientRect(IntPtr window, out RECT rectangle);

        private delegate bool EnumWindowsProc(IntPtr window, IntPtr parameter);

        [DllImport("user32.dll")]
        private static extern bool EnumWindows(EnumWindowsProc callback, IntPtr parameter);

        [DllImport("user32.dll")]
        public static extern short GetAsyncKeyState(int virtualKey);

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        #endregion

        #region Processes

        /// <summary>
        /// The id of the first process named exeName (without ".exe"), or 0.
        /// </summary>
        public static int GetProcessID(string exeName)
        {
            if (string.IsNullOrEmpty(exeName))
            {
                return 0;
            }

            // With several processes of that name, which one comes first depends on the order the
            // system returns them in.
            System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName(exeName);
            return processes.Length > 0 ? processes[0].Id : 0;
        }

        /// <summary>
        /// The id of the process that owns the window of that class and title, or 0. A null class
        /// or title matches any; a null exeName accepts any process.
        /// </summary>
        public static int GetProcessIdFromWindow(string exeName, string windowClass, string windowTitle)
        {
            // FindWindow yields only the first matching top-level window, so with two instances
            // running either may be chosen.
            IntPtr window = FindWindow(windowClass, windowTitle);
            if (window == IntPtr.Zero)
            {
                return 0;
            }

            GetWindowThreadProcessId(window, out int processId);
            // Example: exeName "game" accepts a window owned by game.exe, since ProcessName has no
            // extension and case is ignored; any other owner returns 0. A zero id skips the check
            // and is returned as the miss value.
            if (processId > 0 && exeName != null && !GetProcessName(processId).Equals(exeName, StringComparison.OrdinalIgnoreCase))
            {
                return 0;
            }

            return processId;
        }

        private static string GetProcessName(int processId)
        {
            try
            {
                // Only ArgumentException, raised when no process has that id, becomes an empty
                // name, which never equals a non-empty exeName.
                return System.Diagnostics.Process.GetProcessById(processId).ProcessName;
            }
            catch (ArgumentException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The handle is zero on failure and should go back through CloseMemory.
        /// </summary>
        public static IntPtr OpenProcess(ProcessAccess access, bool inheritHandle, int processId)
        {
            return NativeOpenProcess(access, inheritHandle, processId);
        }

        public static IntPtr OpenProcess(int processId, ProcessAccess access)
        {
            return NativeOpenProcess(access, false, processId);
        }

        public static void CloseMemory(IntPtr handle)
        {
            if (handle != IntPtr.Zero)
            {
                CloseHandle(handle);
            }
        }

        /// <summary>
        /// Any exception, such as the process having exited, yields null, which GetBaseAddress and
        /// GetBaseSize turn into 0.
        /// </summary>
        private static System.Diagnostics.ProcessModule GetMainModule(int processId)
        {
            try
            {
                return System.Diagnostics.Process.GetProcessById(processId).MainModule;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Where the main module of the process is loaded, or 0.
        /// </summary>
        public static int GetBaseAddress(int processId)
        {
            System.Diagnostics.ProcessModule module = GetMainModule(processId);
            return module != null ? (int)module.BaseAddress : 0;
        }

        /// <summary>
        /// The size in bytes of the main module of the process, or 0.
        /// </summary>
        public static int GetBaseSize(int processId)
        {
            System.Diagnostics.ProcessModule module = GetMainModule(processId);
            return module != null ? module.ModuleMemorySize : 0;
        }

        /// <summary>
        /// Where the module named moduleName (such as "gamex86.dll") is loaded, or 0.
        /// </summary>
        public static int GetModuleAddress(int processId, string moduleName)
        {
            try
            {
                // Names are compared ignoring case, so "GAMEX86.DLL" finds gamex86.dll; the first
                // match in module order wins.
                foreach (System.Diagnostics.ProcessModule module in System.Diagnostics.Process.GetProcessById(processId).Modules)
                {
                    if (string.Equals(module.ModuleName, moduleName, StringComparison.OrdinalIgnoreCase))
                    {
                        return (int)module.BaseAddress;
                    }
                }
            }
            catch (Exception)
            {
            }

            return 0;
        }

        /// <summary>
        /// The client area of the first window the process owns, empty when it has none.
        /// </summary>
        public static Rectangle GetClientSize(int processId)
        {
            Rectangle client = Rectangle.Empty;
            // The lambda writes into the captured client variable and stops the walk at the first
            // window of the process whose client rectangle can be read.
            EnumWindows((window, parameter) =>
            {
                GetWindowThreadProcessId(window, out int owner);
                if (owner == processId && GetClientRect(window, out RECT rectangle))
                {
                    client = Rectangle.FromLTRB(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
                    return false;
                }

                return true;
            }, IntPtr.Zero);
            return client;
        }

        #endregion

        #region Memory

        /// <summary>
        /// size bytes read at address; all zeros when the read fails.
        /// </summary>
        public static byte[] ReadMemory(IntPtr handle, IntPtr address, int size)
        {
            byte[] buffer = new byte[size];
            // On failure any bytes already copied are cleared, so a failed read looks the same as
            // memory that holds zeros.
            if (!ReadProcessMemory(handle, address, buffer, size, out int read))
            {
                Array.Clear(buffer, 0, size);
            }

            return buffer;
        }

        /// <summary>
        /// The value of type T (int, float, ...) read at address; default(T) when the read fails.
        /// </summary>
        public static T ReadMemory<T>(IntPtr handle, IntPtr address) where T : struct
        {
            // Unmanaged size of T, e.g. 4 for int or float, 8 for double.
            int size = Marshal.SizeOf(typeof(T));
            byte[] buffer = new byte[size];
            if (!ReadProcessMemory(handle, address, buffer, size, out int read))
            {
                return default(T);
            }

            // Pinned so the garbage collector cannot move the buffer while PtrToStructure copies
            // from its address; finally frees the pin even if the conversion throws.
            GCHandle pinned = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(pinned.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                pinned.Free();
            }
        }

        public static bool WriteMemory(IntPtr handle, IntPtr address, byte[] data, int size)
        {
            // Success needs the call to succeed and every byte to be written: size 4 with 2 bytes
            // written returns false.
            return WriteProcessMemory(handle, address, data, size, out int written) && written == size;
        }

        public static bool WriteMemory(IntPtr handle, IntPtr address, byte[] data)
        {
            return WriteMemory(handle, address, data, data.Length);
        }

        public static bool WriteMemory(IntPtr handle, IntPtr address, int value)
        {
            // BitConverter uses host byte order, little-endian on x86: 1 becomes 01 00 00 00, and
            // 1.0f in the float overload becomes 00 00 80 3F.
            return WriteMemory(handle, address, BitConverter.GetBytes(value));
        }

        public static bool WriteMemory(IntPtr handle, IntPtr address, float value)
        {
            return WriteMemory(handle, address, BitConverter.GetBytes(value));
        }

        /// <summary>
        /// size bytes of new read, write and execute memory inside the game, or zero.
        /// </summary>
        public static IntPtr AllocateMemory(IntPtr handle, int size)
        {
            // A zero address lets Windows pick the location; the result is zero when allocation
            // fails.
            return VirtualAllocEx(handle, IntPtr.Zero, size, MEM_COMMIT | MEM_RESERVE, MemoryProtection.EXECUTE_READWRITE);
        }

        public static T AllocateMemory<T>(IntPtr handle, int size)
        {
            // Boxes the IntPtr and unboxes it as T, so only T = IntPtr works; any other type
            // argument throws InvalidCastException.
            return (T)(object)AllocateMemory(handle, size);
        }

        public static bool VirtualProtectEx(IntPtr handle, IntPtr address, int size, MemoryProtection protection, ref MemoryProtection oldProtection)
        {
            return NativeVirtualProtectEx(handle, address, size, protection, out oldProtection);
        }

        /// <summary>
        /// Copies the four bytes of value into destination from index on.
        /// </summary>
        public static void BlockCopy(int value, byte[] destination, int index)
        {
            // destination needs at least index + 4 bytes or BlockCopy throws; 0x12345678 lands as
            // 78 56 34 12 on x86.
            Buffer.BlockCopy(BitConverter.GetBytes(value), 0, destination, index, 4);
        }

        /// <summary>
        /// The address of the first match of pattern (hex bytes, "??" for any byte) in the size
        /// bytes from start, or 0.
        /// </summary>
        public static int FindInMemory(int processId, IntPtr start, int size, string pattern)
        {
            // Two characters per byte with no separators, and a trailing odd character is ignored.
            // Example: "AB??CD" gives AB, any byte, CD.
            int length = pattern.Length / 2;
            byte[] bytes = new byte[length];
            bool[] any = new bool[length];
            for (int i = 0; i < length; i++)
            {
                string pair = pattern.Substring(i * 2, 2);
                any[i] = pair == "??";
                // A pair that is neither "??" nor valid hex makes byte.Parse throw.
                bytes[i] = any[i] ? (byte)0 : byte.Parse(pair, NumberStyles.HexNumber);
            }

            // The range is read in one call with read-only access and the handle is closed before
            // scanning; a failed read leaves zeros, which an all-zero or all-wildcard pattern
            // still matches at start.
            IntPtr handle = OpenProcess(processId, ProcessAccess.VM_READ);
            byte[] memory = ReadMemory(handle, start, size);
            CloseMemory(handle);

            // At each offset the loop compares forward until a byte differs, up to size times
            // pattern length steps; an empty pattern matches at once and returns start.
            for (int i = 0; i + length <= memory.Length; i++)
            {
                int j = 0;
                while (j < length && (any[j] || memory[i + j] == bytes[j]))
                {
                    j++;
                }

                if (j == length)
                {
                    // Returns the address, not the offset: start 0x400000 with a match 0x10 bytes
                    // in gives 0x400010.
                    return (int)start + i;
                }
            }

            return 0;
        }

        #endregion
    }
}

/*
 * Reads and rewrites one float in a running game process that holds its aspect ratio, reached
 * through a single pointer hop. UpdateOffsets picks the two offsets from the configured game
 * version, and UpdateValues, Enable and Disable each call it first. Each then finds the process by
 * ExeName, opens it, reads the 4-byte pointer at base address plus the first offset, and adds the
 * second offset to get the float's address. UpdateValues reports the float and base address as
 * text, Enable writes a detected or configured ratio, and Disable writes the default back. Each of
 * the three does nothing when no process is found.
 */
using Library.DetectDisplays;
using Library.Math;
using Library.Plugin;
using Library.Plugin.Attributes;
using Library.Plugin.Interfaces;
using Library.Process;
using Plugin.SEGA_Rally_Revo.Properties;
using System;
using System.Windows.Forms;

namespace Plugin.SEGA_Rally_Revo
{
	[FixerPlugin("SEGA Rally Revo")]
	public class SEGA_Rally_Revo : BasePlugin, IFixer
	{
		/// <summary>
		/// Added to the module base address to find the 4-byte pointer; offsetAspectRatio1 is then
		/// added to that pointer's value to reach the float.
		/// </summary>
		private int offsetAspectRatio0;
		private int offsetAspectRatio1;
		/// <summary>
		/// Written back by Disable in place of whatever ratio is currently set.
		/// </summary>
		private readonly float defaultAspectRatio = 1.7777778f;

		public SEGA_Rally_Revo()
		{
			Name = "SEGA Rally Revo";
			// Titles line up by index with the three entries UpdateValues puts in Values.
			ValuesTitles = new string[]
			{
				"Aspect-Ratio",
				"Base Address",
				string.Empty
			};
			Icon = Resources.Icon;
			ConfigurationForm = new Configuration();
			ExeName = "SEGA Rally";
		}

		public override void UpdateOffsets()
		{
			// Both branches set the same offsets, so every version uses one pointer path.
			switch (Settings.Default.GameVersion)
			{
				case 0:
					offsetAspectRatio0 = 5587080;
					offsetAspectRatio1 = 16;
					break;
				default:
					offsetAspectRatio0 = 5587080;
					offsetAspectRatio1 = 16;
					break;
			}
		}

		public override void UpdateValues()
		{
			UpdateOffsets();
			int processID = ProcessFunctions.GetProcessID(ExeName);
			if (processID > 0)
			{
				IntPtr handle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VM_OPERATION | ProcessFunctions.ProcessAccess.VM_READ | ProcessFunctions.ProcessAccess.VM_WRITE, false, processID);
				int baseAddress = ProcessFunctions.GetBaseAddress(processID);
				byte[] aspectRatioPointer = ProcessFunctions.ReadMemory(handle, (IntPtr)(baseAddress + offsetAspectRatio0), 4);
				// The pointer is read as a 32-bit address; for example, a pointer of 0x1000 plus
				// offset 16 gives 0x1010.
				byte[] aspectRatioBytes = ProcessFunctions.ReadMemory(handle, (IntPtr)(BitConverter.ToInt32(aspectRatioPointer, 0) + offsetAspectRatio1), 4);
				float aspectRatio = BitConverter.ToSingle(aspectRatioBytes, 0);
				string baseAddressHex;
				// Leaves the field blank when no positive base address was returned.
				if (baseAddress > 0)
				{
					baseAddressHex = $"0x{baseAddress:X}";
				}
				else
				{
					baseAddressHex = string.Empty;
				}
				Values = new string[]
				{
					$"{aspectRatio:0.########}",
					baseAddressHex,
					string.Empty
				};
				ProcessFunctions.CloseMemory(handle);
			}
		}

		public override void Enable()
		{
			UpdateOffsets();
			int processID = ProcessFunctions.GetProcessID(ExeName);
			if (processID > 0)
			{
				Enabled = true;
				IntPtr handle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VM_OPERATION | ProcessFunctions.ProcessAccess.VM_READ | ProcessFunctions.ProcessAccess.VM_WRITE, false, processID);
				int baseAddress = ProcessFunctions.GetBaseAddress(processID);
				float aspectRatio;
				if (Settings.Default.AutoDetection.Equals(CheckState.Checked))
				{
					DetectDisplays detectDisplays = new DetectDisplays();
					// Casting before dividing keeps the fraction: 2560 by 1080 gives about 2.37,
					// where integer division would give 2.
					aspectRatio = (float)detectDisplays.HorizontalResolution / detectDisplays.VerticalResolution;
				}
				else
				{
					aspectRatio = MathFunctions.GetAspectRatio(Settings.Default.AspectRatio, Settings.Default.AspectX, Settings.Default.AspectY);
				}
				byte[] aspectRatioBytes = BitConverter.GetBytes(aspectRatio);
				byte[] aspectRatioPointer = ProcessFunctions.ReadMemory(handle, (IntPtr)(baseAddress + offsetAspectRatio0), 4);
				ProcessFunctions.WriteMemory(handle, (IntPtr)(BitConverter.ToInt32(aspectRatioPointer, 0) + offsetAspectRatio1), aspectRatioBytes, aspectRatioBytes.Length);
				ProcessFunctions.CloseMemory(handle);
			}
		}

		public override void Disable()
		{
			UpdateOffsets();
			int processID = ProcessFunctions.GetProcessID(ExeName);
			if (processID > 0)
			{
				IntPtr handle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VM_OPERATION | ProcessFunctions.ProcessAccess.VM_READ | ProcessFunctions.ProcessAccess.VM_WRITE, false, processID);
				int baseAddress = ProcessFunctions.GetBaseAddress(processID);
				byte[] aspectRatioBytes = BitConverter.GetBytes(defaultAspectRatio);
				byte[] aspectRatioPointer = ProcessFunctions.ReadMemory(handle, (IntPtr)(baseAddress + offsetAspectRatio0), 4);
				ProcessFunctions.WriteMemory(handle, (IntPtr)(BitConverter.ToInt32(aspectRatioPointer, 0) + offsetAspectRatio1), aspectRatioBytes, aspectRatioBytes.Length);
				ProcessFunctions.CloseMemory(handle);
				// Runs only after the default has been written and the handle closed.
				Reset();
			}
		}
	}
}

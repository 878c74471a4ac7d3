/*
 * Patches a running Black Ops process so its aspect ratio, HUD edges and HUD scales match the
 * display setup. UpdateOffsets runs first in every public method and uses the saved game version
 * to pick the executable name and two absolute offsets. UpdateValues reads the current aspect
 * ratio back for display. Enable computes new aspect, edge and scale values from auto-detected
 * displays or saved settings and writes them into game memory. Disable writes a fixed aspect
 * ratio, a full-width HUD and the same scales, then calls Reset. Every method opens a handle with
 * read, write and operation access and closes it after its own writes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Library.DetectDisplays;
using Library.Plugin;
using Library.Plugin.Attributes;
using Library.Plugin.Interfaces;
using Library.Process;

namespace Plugin.Call_of_Duty_Black_Ops
{
	/// <summary>
	/// All offset fields start at -1. The constructor fills the relative ones, and UpdateOffsets
	/// fills offsetAspectRatio and offsetLeftHUD, so memory must not be touched before
	/// UpdateOffsets has run.
	/// </summary>
	[FixerPlugin("Call of Duty Black Ops")]
	public class Call_of_Duty_Black_Ops : BasePlugin, IFixer
	{
		// Constant
		private readonly float mainHUDV = 480;

		// Variables
		private int offsetAspectRatio = -1;
		/// <summary>
		/// The menu and game aspect offsets are added to the address read from the aspect pointer,
		/// not to the module base address.
		/// </summary>
		private int offsetAspectRatioMenu = -1;
		private int offsetAspectRatioGame = -1;
		/// <summary>
		/// From here down, each offset is relative to the HUD anchor, which is the module base plus
		/// offsetLeftHUD. Video X, right HUD and mouse scale are added to the anchor, while the
		/// menu and scale offsets are subtracted from it.
		/// </summary>
		private int offsetVideoX = -1;
		private int offsetMouseScale = -1;
		private int offsetLeftHUD = -1;
		private int offsetRightHUD = -1;
		private int offsetLeftMenu = -1;
		private int offsetRightMenu = -1;
		private int offsetScaleH1 = -1;
		private int offsetScaleH2 = -1;
		private int offsetScaleV1 = -1;
		private int offsetScaleV2 = -1;

		/// <summary>
		/// COD BO
		/// </summary>
		public Call_of_Duty_Black_Ops()
		{
			Name = "Call of Duty: Black Ops";
			// These three titles pair by index with the three strings UpdateValues stores in
			// Values; the third is empty in both.
			ValuesTitles = new string[] {
				"Aspect-Ratio",
				"Base Address",
				string.Empty,
			};
			Icon = Properties.Resources.Icon;
			ConfigurationForm = new Configuration();

			// Set header HUD offsets
			offsetAspectRatioGame = 16;

			// Set patch HUD offsets
			offsetAspectRatioMenu = 256;
			offsetVideoX = 16;
			offsetMouseScale = 24;

			// Set left HUD offsets
			offsetRightHUD = 8;

			// Set left menu offsets
			offsetLeftMenu = 16;
			// Both menu edges sit just below the anchor: the left menu edge at anchor - 16 and the
			// right menu edge at anchor - 8.
			offsetRightMenu = 8;

			// Set scale offsets
			offsetScaleH1 = 80;
			// The H offsets receive the horizontal scale and the V offsets receive the vertical
			// scale. Because of that, H1 at -80 and V1 at -76 both get scalePosH, while H2 at -96
			// and V2 at -92 get scalePosV.
			offsetScaleH2 = 96;
			offsetScaleV1 = 76;
			offsetScaleV2 = 92;
		}

		/// <summary>
		/// Update offsets
		/// </summary>
		public override void UpdateOffsets()
		{
			// Get game version
			switch (Properties.Settings.Default.GameVersion)
			{
				// The setting is read again on every call, so a changed game version takes effect
				// on the next Enable, Disable or UpdateValues.
				case 25:
					ExeName = "BlackOps";
					offsetAspectRatio = 46537296;
					offsetLeftHUD = 8706416;
					break;

				case 24:
					ExeName = "BlackOps";
					offsetAspectRatio = 46533200;
					offsetLeftHUD = 8702320;
					break;

				case 23:
					ExeName = "BlackOps";
					offsetAspectRatio = 46545616;
					offsetLeftHUD = 8714744;
					break;

				case 22:
					ExeName = "BlackOps";
					offsetAspectRatio = 46545616;
					offsetLeftHUD = 8714736;
					break;

				// Versions 21 and 22 share identical offsets.
				case 21:
					ExeName = "BlackOps";
					offsetAspectRatio = 46545616;
					offsetLeftHUD = 8714736;
					break;

				case 20:
					ExeName = "BlackOps";
					offsetAspectRatio = 46549760;
					offsetLeftHUD = 8718832;
					break;

				// Versions 15 and above target the BlackOps executable, and versions 0 to 14
				// target BlackOpsMP. Enable and Disable use the same split at 15 for the menu
				// aspect write and the video position.
				case 19:
					ExeName = "BlackOps";
					offsetAspectRatio = 46692980;
					offsetLeftHUD = 8820392;
					break;

				case 18:
					ExeName = "BlackOps";
					offsetAspectRatio = 46698740;
					offsetLeftHUD = 8826152;
					break;

				case 17:
					ExeName = "BlackOps";
					offsetAspectRatio = 45892996;
					offsetLeftHUD = 8855456;
					break;

				case 16:
					ExeName = "BlackOps";
					offsetAspectRatio = 45945604;
					offsetLeftHUD = 8872192;
					break;

				case 15:
					ExeName = "BlackOps";
					offsetAspectRatio = 46093092;
					offsetLeftHUD = 8883712;
					break;

				case 14:
					ExeName = "BlackOpsMP";
					offsetAspectRatio = 9615072;
					offsetLeftHUD = 43870936;
					break;

				case 13:
					ExeName = "BlackOpsMP";
					offsetAspectRatio = 9611104;
					offsetLeftHUD = 43866968;
					break;

				case 12:
					ExeName = "BlackOpsMP";
					offsetAspectRatio = 9619296;
					offsetLeftHUD = 44210992;
					break;

				case 11:
					ExeName = "BlackOpsMP";
					offsetAspectRatio = 9615208;
					offsetLeftHUD = 51652176;
					break;

				case 10:
					ExeName = "BlackOpsMP";
					offsetAspectRatio = 9619304;
					offsetLeftHUD = 51656320;
					break;

				case 9:
					ExeName = "BlackOpsMP";
					offsetAspectRatio = 9757092;
					offsetLeftHUD = 52618192;
					break;

				case 8:
					ExeName = "BlackOpsMP";
					offsetAspectRatio = 9757092;
					offsetLeftHUD = 52618240;
					break;

				case 7:
					ExeName = "BlackOpsMP";
					offsetAspectRatio = 9768516;
					offsetLeftHUD = 33262032;
					break;

				case 6:
					ExeName = "BlackOpsMP";
					offsetAspectRatio = 9776836;
					offsetLeftHUD = 33284944;
					break;

				case 5:
					ExeName = "BlackOpsMP";
					offsetAspectRatio = 9776836;
					offsetLeftHUD = 33285072;
					break;

				case 4:
					ExeName = "BlackOpsMP";
					offsetAspectRatio = 9780932;
					offsetLeftHUD = 33289168;
					break;

				case 3:
					ExeName = "BlackOpsMP";
					offsetAspectRatio = 9785412;
					offsetLeftHUD = 33293648;
					break;

				case 2:
					ExeName = "BlackOpsMP";
					offsetAspectRatio = 9789620;
					offsetLeftHUD = 33297872;
					break;

				case 1:
					ExeName = "BlackOpsMP";
					offsetAspectRatio = 9761092;
					offsetLeftHUD = 33269328;
					break;

				case 0:
					ExeName = "BlackOpsMP";
					offsetAspectRatio = 9761092;
					offsetLeftHUD = 33318480;
					break;

				// Unknown
				default:
					// An unlisted version falls back to exactly the values of case 0.
					ExeName = "BlackOpsMP";
					offsetAspectRatio = 9761092;
					offsetLeftHUD = 33318480;
					break;
			}
		}

		/// <summary>
		/// Update values
		/// </summary>
		public override void UpdateValues()
		{
			// Update offsets
			UpdateOffsets();

			// Get process id
			var processID = ProcessFunctions.GetProcessID(ExeName);

			// Check process id
			if (processID > 0)
			{
				// Declare variables
				var processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VMOperation | ProcessFunctions.ProcessAccess.VMRead | ProcessFunctions.ProcessAccess.VMWrite, false, processID);
				// The process base address is added to offsetAspectRatio to locate a 4-byte
				// pointer.
				var processAddress = ProcessFunctions.GetBaseAddress(processID);
				var aspectRatioPointer = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(processAddress + offsetAspectRatio), 4);
				// The pointer is read as an Int32 and then offset by offsetAspectRatioGame, so the
				// target address must fit in 32 bits. The four bytes found there are read back as
				// a float.
				var gameAspectRatioBytes = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(BitConverter.ToInt32(aspectRatioPointer, 0) + offsetAspectRatioGame), 4);
				var aspectRatio = BitConverter.ToSingle(gameAspectRatioBytes, 0);
				// A base address of 0 shows as an empty string rather than "0x0".
				var baseAddressHex = processAddress > 0 ? string.Format("0x{0:X}", processAddress) : string.Empty;

				// Update values
				Values = new string[] { string.Format("{0:0.########}", aspectRatio), baseAddressHex, string.Empty };

				// Close process
				ProcessFunctions.CloseMemory(processHandle);
			}
		}

		/// <summary>
		/// Enable this instance
		/// </summary>
		public override void Enable()
		{
			// Update offsets
			UpdateOffsets();

			// Get process id
			var processID = ProcessFunctions.GetProcessID(ExeName);

			// Check process id
			if (processID > 0)
			{
				// Set plugin state
				Enabled = true;

				// Declare variables
				float displayAspectRatio;
				// These four are declared without values; both the auto-detection branch and the
				// manual branch assign all of them before the writes below.
				float displayHeight;
				byte[] hudLeftBytes;
				byte[] hudRightBytes;

				// Get process handle and address
				var processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VMOperation | ProcessFunctions.ProcessAccess.VMRead | ProcessFunctions.ProcessAccess.VMWrite, false, processID);
				var processAddress = ProcessFunctions.GetBaseAddress(processID);

				// Check auto detection
				if (Properties.Settings.Default.AutoDetection.Equals(CheckState.Checked))
				{
					// Detect displays
					var detectDisplays = new DetectDisplays();

					// Set detections
					hudLeftBytes = BitConverter.GetBytes(Convert.ToSingle(detectDisplays.HUDLeft));
					// The right edge is the left edge plus the HUD width. For example, a left of
					// 1920 and a width of 1920 give a right edge of 3840.
					hudRightBytes = BitConverter.GetBytes(Convert.ToSingle(detectDisplays.HUDLeft + detectDisplays.HUDWidth));
					// Casting to float before dividing keeps the fraction: 5760 / 1080 gives
					// 5.3333 instead of the integer 5.
					displayAspectRatio = (float)detectDisplays.HorizontalResolution / detectDisplays.VerticalResolution;
					displayHeight = detectDisplays.VerticalResolution;
				}
				else
				{
					// Manual mode uses the saved display count, the size without bezels (Normal)
					// and the size with bezels (Corrected).
					var displayCount = Properties.Settings.Default.DisplayCount;
					var displayNormalX = Convert.ToSingle(Properties.Settings.Default.NormalX);
					var displayNormalY = Convert.ToSingle(Properties.Settings.Default.NormalY);
					var displayCorrectedX = Convert.ToSingle(Properties.Settings.Default.CorrectedX);
					var displayCorrectedY = Convert.ToSingle(Properties.Settings.Default.CorrectedY);

					// Set values
					displayAspectRatio = displayCorrectedX / displayCorrectedY;
					// A CorrectedY of 0 makes the float division above yield Infinity or NaN
					// rather than throw.
					displayHeight = displayCorrectedY;

					// Check displayCount
					if (displayCount.Equals(1) || displayCount.Equals(2))
					{
						// With one or two displays the HUD spans from 0 to NormalX. For example, a
						// NormalX of 3840 gives edges at 0 and 3840.
						hudLeftBytes = BitConverter.GetBytes(0f);
						hudRightBytes = BitConverter.GetBytes(displayNormalX);
					}
					else
					{
						// For three or more displays the HUD is moved in from the outer edge.
						// NormalX is the whole span without bezels. For example, with 3 displays,
						// NormalX 5760 and CorrectedX 6056, the left edge is (6056 - 5760) / 2 +
						// 5760 / 3 = 2068 and the right edge is 2068 + 1920 = 3988.
						var hudWidth = displayNormalX / displayCount;
						var hudLeft = (displayCorrectedX - displayNormalX) / 2f + hudWidth;

						// Memory - HUD
						hudLeftBytes = BitConverter.GetBytes(hudLeft);
						hudRightBytes = BitConverter.GetBytes(hudLeft + hudWidth);
					}
				}

				// Memory - Aspect Ratio
				var aspectRatioPointer = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(processAddress + offsetAspectRatio), 4);
				// The aspect ratio is written as the 4 little-endian float bytes produced by
				// BitConverter.
				var aspectRatioBytes = BitConverter.GetBytes(displayAspectRatio);
				// Before version 15 only the game aspect slot is written. From version 15 on, the
				// menu slot at pointer + 256 is written first, followed by the game slot.
				if (Properties.Settings.Default.GameVersion < 15)
				{
					ProcessFunctions.WriteMemory(processHandle, (IntPtr)(BitConverter.ToInt32(aspectRatioPointer, 0) + offsetAspectRatioGame), aspectRatioBytes, aspectRatioBytes.Length);
				}
				else
				{
					ProcessFunctions.WriteMemory(processHandle, (IntPtr)(BitConverter.ToInt32(aspectRatioPointer, 0) + offsetAspectRatioMenu), aspectRatioBytes, aspectRatioBytes.Length);
					ProcessFunctions.WriteMemory(processHandle, (IntPtr)(BitConverter.ToInt32(aspectRatioPointer, 0) + offsetAspectRatioGame), aspectRatioBytes, aspectRatioBytes.Length);
				}

				// Memory - Scales
				var scalePosH = mainHUDV / displayHeight;
				// The two scales are reciprocals built around the 480 constant. With a display
				// height of 1080, scalePosH = 480 / 1080 ≈ 0.4444 and scalePosV = 1080 / 480 =
				// 2.25.
				var scalePosV = displayHeight / mainHUDV;
				var scalePosHBytes = BitConverter.GetBytes(scalePosH);
				var scalePosVBytes = BitConverter.GetBytes(scalePosV);

				// Set HUD values
				ProcessFunctions.WriteMemory(processHandle, (IntPtr)(processAddress + offsetLeftHUD), hudLeftBytes, hudLeftBytes.Length);
				// The left edge goes at the anchor and the right edge at anchor + 8. The menu
				// copies of the same two edges go at anchor - 16 and anchor - 8.
				ProcessFunctions.WriteMemory(processHandle, (IntPtr)(processAddress + offsetLeftHUD + offsetRightHUD), hudRightBytes, hudRightBytes.Length);
				ProcessFunctions.WriteMemory(processHandle, (IntPtr)(processAddress + offsetLeftHUD - offsetLeftMenu), hudLeftBytes, hudLeftBytes.Length);
				ProcessFunctions.WriteMemory(processHandle, (IntPtr)(processAddress + offsetLeftHUD - offsetRightMenu), hudRightBytes, hudRightBytes.Length);

				// Memory - HUD Video positions
				if (Properties.Settings.Default.GameVersion >= 15)
				{
					// The video X is the left HUD edge plus 240, read back from the bytes already
					// computed. For example, a left edge of 2068 puts the video at 2308.
					var videoXBytes = BitConverter.GetBytes(BitConverter.ToSingle(hudLeftBytes, 0) + 240);
					ProcessFunctions.WriteMemory(processHandle, (IntPtr)(processAddress + offsetLeftHUD + offsetVideoX), videoXBytes, videoXBytes.Length);
				}

				// Set patch scale values
				ProcessFunctions.WriteMemory(processHandle, (IntPtr)(processAddress + offsetLeftHUD - offsetScaleH1), scalePosHBytes, scalePosHBytes.Length);
				// Horizontal and vertical scales alternate across the four scale slots: -80 and
				// -76 get scalePosH, while -96 and -92 get scalePosV.
				ProcessFunctions.WriteMemory(processHandle, (IntPtr)(processAddress + offsetLeftHUD - offsetScaleH2), scalePosVBytes, scalePosVBytes.Length);
				ProcessFunctions.WriteMemory(processHandle, (IntPtr)(processAddress + offsetLeftHUD - offsetScaleV1), scalePosHBytes, scalePosHBytes.Length);
				ProcessFunctions.WriteMemory(processHandle, (IntPtr)(processAddress + offsetLeftHUD - offsetScaleV2), scalePosVBytes, scalePosVBytes.Length);
				// The mouse scale at anchor + 24 receives the vertical scale, 2.25 for a height of
				// 1080.
				ProcessFunctions.WriteMemory(processHandle, (IntPtr)(processAddress + offsetLeftHUD + offsetMouseScale), scalePosVBytes, scalePosVBytes.Length);

				// Close process
				ProcessFunctions.CloseMemory(processHandle);
			}
		}

		/// <summary>
		/// Disable this instance
		/// </summary>
		public override void Disable()
		{
			// Update offsets
			UpdateOffsets();

			// Get process id
			var processID = ProcessFunctions.GetProcessID(ExeName);

			// Check process id
			if (processID > 0)
			{
				// Declare variables
				var processHandle = ProcessFunctions.OpenProcess(ProcessFunctions.ProcessAccess.VMOperation | ProcessFunctions.ProcessAccess.VMRead | ProcessFunctions.ProcessAccess.VMWrite, false, processID);
				// Nothing happens when the process is not found, including the call to Reset,
				// which runs only after all the writes.
				var processAddress = ProcessFunctions.GetBaseAddress(processID);
				// When disabling, the HUD always starts at the left edge 0.
				var hudLeftBytes = BitConverter.GetBytes(0f);
				byte[] hudRightBytes;
				float displayHeight;

				if (Properties.Settings.Default.AutoDetection.Equals(CheckState.Checked))
				{
					// Detect displays
					var detectDisplays = new DetectDisplays();

					// Set detections
					hudRightBytes = BitConverter.GetBytes(Convert.ToSingle(detectDisplays.HorizontalResolution));
					// With auto-detection the right edge is the full detected width and the height
					// comes from detection. The display count plays no part here.
					displayHeight = detectDisplays.VerticalResolution;
				}
				else
				{
					// In manual mode the right edge is CorrectedX, the full width including
					// bezels, rather than NormalX.
					hudRightBytes = BitConverter.GetBytes(Convert.ToSingle(Properties.Settings.Default.CorrectedX));
					displayHeight = Properties.Settings.Default.CorrectedY;
				}

				// The scales use the same formula as Enable, so for the same display height
				// Disable writes back identical scale values.
				var scalePosH = mainHUDV / displayHeight;
				var scalePosV = displayHeight / mainHUDV;
				var scalePosHBytes = BitConverter.GetBytes(scalePosH);
				var scalePosVBytes = BitConverter.GetBytes(scalePosV);
				// This ratio is written whatever the display is; the aspect ratio Enable computed
				// is not kept or restored.
				var aspectRatioBytes = BitConverter.GetBytes(1.7777778f);

				// Set HUD values
				var aspectRatioPointer = ProcessFunctions.ReadMemory(processHandle, (IntPtr)(processAddress + offsetAspectRatio), 4);
				// Disable uses the same version-15 split for the aspect writes as Enable, with the
				// menu slot written only from version 15 on.
				if (Properties.Settings.Default.GameVersion < 15)
				{
					ProcessFunctions.WriteMemory(processHandle, (IntPtr)(BitConverter.ToInt32(aspectRatioPointer, 0) + offsetAspectRatioGame), aspectRatioBytes, aspectRatioBytes.Length);
				}
				else
				{
					ProcessFunctions.WriteMemory(processHandle, (IntPtr)(BitConverter.ToInt32(aspectRatioPointer, 0) + offsetAspectRatioMenu), aspectRatioBytes, aspectRatioBytes.Length);
					ProcessFunctions.WriteMemory(processHandle, (IntPtr)(BitConverter.ToInt32(aspectRatioPointer, 0) + offsetAspectRatioGame), aspectRatioBytes, aspectRatioBytes.Length);
				}
				// All four edge writes use the same anchor-relative layout as Enable, here with 0
				// for the left edges and the full width for the right edges.
				ProcessFunctions.WriteMemory(processHandle, (IntPtr)(processAddress + offsetLeftHUD), hudLeftBytes, hudLeftBytes.Length);
				ProcessFunctions.WriteMemory(processHandle, (IntPtr)(processAddress + offsetLeftHUD + offsetRightHUD), hudRightBytes, hudRightBytes.Length);
				ProcessFunctions.WriteMemory(processHandle, (IntPtr)(processAddress + offsetLeftHUD - offsetLeftMenu), hudLeftBytes, hudLeftBytes.Length);
				ProcessFunctions.WriteMemory(processHandle, (IntPtr)(processAddress + offsetLeftHUD - offsetRightMenu), hudRightBytes, hudRightBytes.Length);
				// From version 15 on, the video goes back to 240 right of the left edge of 0.
				if (Properties.Settings.Default.GameVersion >= 15)
				{
					var videoXBytes = BitConverter.GetBytes(BitConverter.ToSingle(hudLeftBytes, 0) + 240);
					ProcessFunctions.WriteMemory(processHandle, (IntPtr)(processAddress + offsetLeftHUD + offsetVideoX), videoXBytes, videoXBytes.Length);
				}

				// Set scale values
				ProcessFunctions.WriteMemory(processHandle, (IntPtr)(processAddress + offsetLeftHUD - offsetScaleH1), scalePosHBytes, scalePosHBytes.Length);
				// The scale slots and the mouse scale at anchor + 24 get the same pairing of
				// scalePosH and scalePosV as in Enable.
				ProcessFunctions.WriteMemory(processHandle, (IntPtr)(processAddress + offsetLeftHUD - offsetScaleH2), scalePosVBytes, scalePosVBytes.Length);
				ProcessFunctions.WriteMemory(processHandle, (IntPtr)(processAddress + offsetLeftHUD - offsetScaleV1), scalePosHBytes, scalePosHBytes.Length);
				ProcessFunctions.WriteMemory(processHandle, (IntPtr)(processAddress + offsetLeftHUD - offsetScaleV2), scalePosVBytes, scalePosVBytes.Length);
				ProcessFunctions.WriteMemory(processHandle, (IntPtr)(processAddress + offsetLeftHUD + offsetMouseScale), scalePosVBytes, scalePosVBytes.Length);

				// Close process
				ProcessFunctions.CloseMemory(processHandle);

				// Reset instance
				Reset();
			}
		}
	}
}

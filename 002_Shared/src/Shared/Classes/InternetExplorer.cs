using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Runtime.CompilerServices;

/**
 * IECancelSaveFile
 * Cancel the creation of a temp binary file opened in protected mode, and destroy it.
 * 
 * @param: 
 * IntPtr hState -- Handle of opened temp binary file in IE protected mode.
 * 
 * @return:
 * (int) Error code, such as IE_SUCCEEDED.
 */
namespace Shared.Classes
{
	/// <summary>
	/// Wraps the ieframe.dll helpers that let a process running in the browser's protected mode
	/// write files through a broker, and falls back to plain file I/O when not in protected mode.
	/// </summary>
	public static class InternetExplorer
	{
		[DllImport("ieframe.dll")]
		public static extern int IECancelSaveFile(IntPtr hState);

		[DllImport("ieframe.dll")]
		private static extern int IEIsProtectedModeProcess(ref bool pbResult);

		/**
		* IESaveFile 
		* Saves the contents of a binary file.
		* 
		* @param
		* IntPtr hState -- state from IEShowSaveFileDialog
		* IntPtr lpwstrSourceFile -- temp file written when in protected mode
		*
		* @return:
		* (int) Error code, such as IE_SUCCEEDED.
		*/
		[DllImport("ieframe.dll")]
		public static extern int IESaveFile(IntPtr hState, IntPtr lpwstrSourceFile);

		/**
		* IEShowSaveFileDialog 
		* Shows the process dispatch service save file dialog to a window. Returns the path destination and saves state.
		* 
		* It has these parameters:
		* IntPtr hwnd;	-- window handle for the dialog owner. This dialog is of type of HTA, 
		*				 you can even call ShowWindo function: var owner = FindWindow(null,"test Window")
		* 
		* IntPtr lpwstrInitialFileName; -- file name initialized for saving (Optimal: include user suggested extension)
		* 
		* IntPtr lpwstrInitialDir;		-- full qualified path for dir where exported files should be saved
		* 
		* IntPtr lpwstrFilter;			-- filter that like we used in standard Windows File dialogs: eg."txt html" show's 
		*								   extensions after the user then "*.txt,*.html" in the filter combo
		* 
		* in_opt LPCWSTR lpwstrDefExt	-- default extension that suggested to user in dialog when (s)he selected the save as
		*								   filter = "*.txt", default extension = "txt";
		*/
		[DllImport("ieframe.dll")]
		public static extern int IEShowSaveFileDialog(IntPtr hwnd, IntPtr lpwstrInitialFileName, IntPtr lpwstrInitialDir, IntPtr lpwstrFilter, IntPtr lpwstrDefExt, uint dwFilterIndex, uint dwFlags, ref IntPtr lppwstrDestinationFilePath, ref IntPtr phState);

		//The following provides the IE writable area from which I/O is permitted when running in Internet Explorer Enhanced Protected Mode.
		[DllImport("ieframe.dll")]
		private static extern int IEGetWriteableFolderPath([MarshalAs(UnmanagedType.LPStruct)] Guid rfid, out IntPtr pszPath);

		[DllImport("shell32.dll")]
		private static extern int SHGetKnownFolderPath([MarshalAs(UnmanagedType.LPStruct)] Guid rfid, uint dwFlags, IntPtr hToken, out IntPtr pszPath);

		/// <summary>
		/// All three fields stay unset until InitGetProtecteMode or SetNotRunningInInternetExplorer
		/// runs; _strVirtualPath remains null when the mapping could not be worked out.
		/// </summary>
		private static bool? _isInProtecteMode = null;
		private static string _strTempPath;
		private static string _strVirtualPath;

		/// <summary>
		/// This method has to be called when the process isn't running in Internet Explorer.
		/// For example when NTLM authentification is required.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetNotRunningInInternetExplorer()
		{
			// This skips the ieframe.dll probe entirely and fixes the temp path to the normal user
			// temp folder.
			_isInProtecteMode = false;
			_strTempPath = Path.GetTempPath();
		}

		/// <summary>
		/// Check if process is running in Internet Explorer Protected Mode
		/// </summary>
		public static bool IsInProtecteMode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (!_isInProtecteMode.HasValue)
					InitGetProtecteMode();
				return _isInProtecteMode.Value;
			}
		}

		/// <summary>
		/// Get the unvirtualized path of file written in IE Protected Mode.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetUnvirtualizedPath(string pathVirtual)
		{
			if (!IsInProtecteMode || _strVirtualPath == null)
				return pathVirtual;
			// The virtual copy mirrors the full path with the drive colon removed; for example,
			// "C:\x\a.tmp" under the virtual root V becomes "V\C\x\a.tmp".
			var fileName = pathVirtual.Replace(":", "");
			return Path.Combine(_strVirtualPath, fileName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetVirtualizedPath(string pathPhysical)
		{
			if (!IsInProtecteMode)
				return pathPhysical;
			string file;
			if (_strVirtualPath != null)
				file = pathPhysical.Replace(_strVirtualPath, "");
			else
				file = pathPhysical;
			// This is the inverse mapping: strip the virtual root, trim leading backslashes one
			// character at a time, and put the colon back after the drive letter.
			while (file.StartsWith("\\"))
				file = file.Remove(0, 1);
			if (file.Length > 1 && file[1] == '\\')
				file = file.Insert(1, ":");
			return file;
		}

		/// <summary>
		/// Use this path to save a file when running in IE Protected Mode.
		/// </summary>
		public static string TempPath
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (!_isInProtecteMode.HasValue)
					InitGetProtecteMode();
				return _strTempPath;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetTempPath()
		{
			return TempPath;
		}

		#region GetTempFileName
		/// <summary>
		/// Generates a temp path.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetTempFileName(string ext = ".tmp")
		{
			// The file name is the first 8 characters of a hash of a fresh GUID plus the
			// extension, which keeps it short while collisions stay unlikely.
			var fileName = Tools.MD5Hash.ComputeHash(Guid.NewGuid().ToString()).Substring(0, 8) + ext;
			return Path.Combine(GetTempPath(), fileName);
		}
		#endregion GetTempFileName

		/// <summary>
		/// Returns the installed Internet Explorer version read from the registry.
		/// </summary>
		private static string _strVersion;
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetVersion()
		{
			// The result is cached after the first call, including the empty string when nothing
			// was found, so the registry is read at most once.
			if (_strVersion != null)
				return _strVersion;
			
			var key = @"SOFTWARE\Microsoft\Internet Explorer";
			var RegKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key);
			if (RegKey != null)
			{
				var value = RegKey.GetValue("svcVersion");
				if (value != null)
				{
					_strVersion = value.ToString();

					// svcVersion is preferred; Version is consulted only when svcVersion exists
					// but is empty.
					if (string.IsNullOrEmpty(_strVersion))
					{
						value = RegKey.GetValue("Version");
						if (value != null)
						{
							_strVersion = value.ToString();
						}
					}
				}
				RegKey.Close();
			}
			if (string.IsNullOrEmpty(_strVersion))
			{
				_strVersion = "";
			}
			return _strVersion;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void InitGetProtecteMode()
		{
			bool isProtecteMode = false;
			// The default temp path is set first, so TempPath always has a value even if the probe
			// below fails.
			_strTempPath = Path.GetTempPath();
			string strVirtualPath = null;

			try
			{
				int hr = 0;
				try
				{
					// The entry point may be missing from older ieframe.dll builds, in which case
					// the call throws; that is treated as not protected mode.
					hr = IEIsProtectedModeProcess(ref isProtecteMode);
				}
				catch (Exception)
				{
					_isInProtecteMode = false; // Not available in this IE version
					return;
				}
				if (hr == unchecked((int)0x80004001))
				{   // E_NOTIMPL
					isProtecteMode = false;
				}
				else if (hr == 0)
				{
					if (isProtecteMode)
					{
						IntPtr pv;
						// The same known-folder GUID is used as FOLDERID_Downloads further down;
						// on success the temp path becomes that folder.
						if (SHGetKnownFolderPath(new Guid("{374DE290-123F-4565-9164-39C4925E467B}"), 0, IntPtr.Zero, out pv) == 0)
							_strTempPath = Marshal.PtrToStringUni(pv);
						// The out pointer is freed whether or not the call succeeded.
						Marshal.FreeCoTaskMem(pv);
					}
				}

				_isInProtecteMode = isProtecteMode;

				// The virtualization root is found by experiment: create a probe file under the
				// common application data folder, then see whether its mirrored copy turns up
				// under a VirtualizedCopyOfAC folder.
				if (isProtecteMode)
				{
					string strIEVirtualizedTestFileName = null;
					try
					{
						strIEVirtualizedTestFileName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
						if (!Directory.Exists(strIEVirtualizedTestFileName))
							Directory.CreateDirectory(strIEVirtualizedTestFileName);
						strIEVirtualizedTestFileName = Path.Combine(strIEVirtualizedTestFileName, Guid.NewGuid().ToString() + "_IEVirtualizedTest.tmp");
						using (File.Create(strIEVirtualizedTestFileName))
						{
						}

						strVirtualPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.InternetCache), "VirtualizedCopyOfAC");
						if (!File.Exists(Path.Combine(strVirtualPath, strIEVirtualizedTestFileName.Replace(":", ""))))
						{
							strVirtualPath = null;
							IntPtr pv;
							// Second candidate: the writable folder that IE reports for that GUID.
							if (IEGetWriteableFolderPath(new Guid("F514FE88-755C-403D-996E-1B6B79A70B09"), out pv) == 0)
							{
								strVirtualPath = Path.Combine(Marshal.PtrToStringUni(pv), "VirtualizedCopyOfAC");
								if (!File.Exists(Path.Combine(strVirtualPath, strIEVirtualizedTestFileName.Replace(":", ""))))
								{
									strVirtualPath = null;
								}
							}
						}
					}
					finally
					{
						// The probe file is always deleted, even when probing throws.
						if (strIEVirtualizedTestFileName != null && File.Exists(strIEVirtualizedTestFileName))
							File.Delete(strIEVirtualizedTestFileName);
					}
				}
			}
			catch (Exception ex)
			{
				var logger = log4net.LogManager.GetLogger(typeof(InternetExplorer));
				logger.Error("Exception: " + ex.Message, ex);
			}

			// Assigned last so that every exit that passes through the catch still stores the
			// probe result, including null.
			_strVirtualPath = strVirtualPath;
		}

		/// <summary>
		/// Show an custom IE styled SaveFileASDialog allowing to save files written outside of IE protected mode.
		/// </summary>
		/// <seealso cref="https://msdn.microsoft.com/en-us/library/windows/desktop/dn448037(v=vs.85).aspx"/>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static DialogResult SaveFileIE_1(IWin32Window wnd, string sourcefile, string filter, string defaultExt, out object state, out string destFilename)
		{
			state = null;
			destFilename = null;

			if (IsInProtecteMode)
			{
				IntPtr hDownloads = IntPtr.Zero;
				IntPtr ptrDefExt = IntPtr.Zero;
				IntPtr ptrFileName = IntPtr.Zero;
				IntPtr ptrFilter = IntPtr.Zero;
				IntPtr fileDestination = IntPtr.Zero;
				IntPtr pv2 = IntPtr.Zero;
				try
				{
					Guid FOLDERID_Downloads = new Guid("{374DE290-123F-4565-9164-39C4925E467B}");
					Guid FOLDERID_LocalAppDataLow = new Guid("A520A1A4-1780-4FF6-BD18-167343C5AF16");

					ptrDefExt = Marshal.StringToHGlobalUni(defaultExt);
					ptrFileName = Marshal.StringToHGlobalUni(Path.GetFileName(""));
					// Two pipes are appended to terminate the filter string.
					ptrFilter = Marshal.StringToHGlobalUni(filter + @"||");

					if (SHGetKnownFolderPath(FOLDERID_Downloads, 0, IntPtr.Zero, out hDownloads) == 0)
					{
						if (SHGetKnownFolderPath(FOLDERID_LocalAppDataLow, 0, IntPtr.Zero, out pv2) == 0)
						{
							IntPtr zero = IntPtr.Zero;
							int result = IEShowSaveFileDialog(wnd != null && wnd.Handle != IntPtr.Zero ? wnd.Handle : IntPtr.Zero,
								ptrFileName,
								pv2,
								ptrFilter,
								ptrDefExt,					//default extension filter
								1,							//filter index - first value
								0,							// Not used. Set to zero.
								ref fileDestination,		//receives full path file name of saved file
								ref zero);					//we get this first and we will later use this state for public function
							// State is stored even after a failed dialog, so SaveFileIE_2 can
							// cancel it.
							state = zero;

							if (result == 0)
							{
								destFilename = Marshal.PtrToStringUni(fileDestination);
								return DialogResult.OK;
							}
							else
							{
								return DialogResult.Cancel;
							}
						}
					}
				}
				finally
				{
					if (hDownloads != IntPtr.Zero)
						Marshal.FreeCoTaskMem(hDownloads);
					if (ptrDefExt != IntPtr.Zero)
						Marshal.FreeHGlobal(ptrDefExt);
					if (ptrFileName != IntPtr.Zero)
						Marshal.FreeHGlobal(ptrFileName);
					if (ptrFilter != IntPtr.Zero)
						Marshal.FreeHGlobal(ptrFilter);
					if (fileDestination != IntPtr.Zero)
						Marshal.FreeCoTaskMem(fileDestination);
					if (pv2 != IntPtr.Zero)
						Marshal.FreeCoTaskMem(pv2);
				}
			}
			else
			{   // normal save dialog
				SaveFileDialog saveDialog = new SaveFileDialog();
				saveDialog.Filter = filter;
				saveDialog.FilterIndex = 1;
				saveDialog.DefaultExt = defaultExt;

				var dialogResult = saveDialog.ShowDialog();

				if (dialogResult == DialogResult.OK)
				{
					state = destFilename = saveDialog.FileName;
				}
				return dialogResult;
			}
			// Reached only in protected mode when a known-folder lookup fails; the caller gets
			// None and a null state.
			return DialogResult.None;
		}

		/// <summary>
		/// Second half of the save. The source file is always deleted afterwards, whether the save
		/// succeeded, was cancelled or failed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SaveFileIE_2(DialogResult dialogResult, string sourcefile, object state, string destFile)
		{
			IntPtr pv2 = IntPtr.Zero;
			try
			{
				if (IsInProtecteMode)
				{
					if(dialogResult == DialogResult.OK)
					{
						pv2 = Marshal.StringToHGlobalUni(sourcefile);
						// state must be the IntPtr produced by SaveFileIE_1 in protected mode; any
						// other object throws on the cast.
						if (IESaveFile((IntPtr)state, pv2) == 0)
						{
							return;
						}
					}
					else
					{
						//cancel file saving and cleanup temp file
						IECancelSaveFile((IntPtr)state);
						return;
					}
				}
				else
				{
					if (dialogResult == DialogResult.OK)
					{
						// An existing destination is removed first, because File.Move will not
						// overwrite.
						if (File.Exists(destFile))
						{
							File.Delete(destFile);
						}
						File.Move(sourcefile, destFile);
					}
				}
			}
			finally
			{
				if (pv2 != IntPtr.Zero)
					Marshal.FreeHGlobal(pv2);

				if (File.Exists(sourcefile))
					File.Delete(sourcefile);
			}
		}

		/// <summary>
		/// Show an custom IE styled SaveFileASDialog allowing to save files written outside of IE protected mode.
		/// </summary>
		/// <seealso cref="https://msdn.microsoft.com/en-us/library/windows/desktop/dn448037(v=vs.85).aspx"/>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SaveFile(IWin32Window wnd, string sourcefile, string filter, string defaultExt, Action doCreateTempFile = null)
		{
			if (IsInProtecteMode)
			{
				IntPtr hstate = IntPtr.Zero;
				IntPtr hDownloads = IntPtr.Zero;
				IntPtr ptrDefExt = IntPtr.Zero;
				IntPtr ptrFileName = IntPtr.Zero;
				IntPtr ptrFilter = IntPtr.Zero;
				IntPtr fileDestination = IntPtr.Zero;
				IntPtr pv2 = IntPtr.Zero;
				IntPtr ptrSourceFile = IntPtr.Zero;
				try
				{
					Guid FOLDERID_Downloads = new Guid("{374DE290-123F-4565-9164-39C4925E467B}");
					Guid FOLDERID_LocalAppDataLow = new Guid("A520A1A4-1780-4FF6-BD18-167343C5AF16");

					ptrDefExt = Marshal.StringToHGlobalUni(defaultExt);
					ptrFileName = Marshal.StringToHGlobalUni(Path.GetFileName(""));
					ptrFilter = Marshal.StringToHGlobalUni(filter + @"||");

					if (SHGetKnownFolderPath(FOLDERID_Downloads, 0, IntPtr.Zero, out hDownloads) == 0)
					{
						ptrSourceFile = Marshal.StringToHGlobalUni(sourcefile);
						if (SHGetKnownFolderPath(FOLDERID_LocalAppDataLow, 0, IntPtr.Zero, out pv2) == 0)
						{
							if (IEShowSaveFileDialog(wnd != null && wnd.Handle != IntPtr.Zero ? wnd.Handle : IntPtr.Zero,
								ptrFileName,
								pv2,
								ptrFilter,
								ptrDefExt,					//default extension filter
								1,							//filter index - first value
								0,							// Not used. Set to zero.
								ref fileDestination,		//receives full path file name of saved file
								ref hstate) == 0)			//we get this first and we will later use this state for public function
							{
								if(doCreateTempFile != null)
									doCreateTempFile();

								IESaveFile(hstate, ptrSourceFile);
							}
							else
								IECancelSaveFile(hstate);
						}
					}
				}
				finally
				{
					if (hDownloads != IntPtr.Zero)
						Marshal.FreeCoTaskMem(hDownloads);
					if (ptrDefExt != IntPtr.Zero)
						Marshal.FreeHGlobal(ptrDefExt);
					if (ptrFileName != IntPtr.Zero)
						Marshal.FreeHGlobal(ptrFileName);
					if (ptrFilter != IntPtr.Zero)
						Marshal.FreeHGlobal(ptrFilter);
					if (fileDestination != IntPtr.Zero)
						Marshal.FreeCoTaskMem(fileDestination);
					if (pv2 != IntPtr.Zero)
						Marshal.FreeCoTaskMem(pv2);
					if (ptrSourceFile != IntPtr.Zero)
						Marshal.FreeHGlobal(ptrSourceFile);
				}
			}
			else
			{   // normal save dialog
				SaveFileDialog saveDialog = new SaveFileDialog();
				saveDialog.Filter = filter;
				saveDialog.FilterIndex = 1;
				saveDialog.DefaultExt = defaultExt;

				if (saveDialog.ShowDialog() == DialogResult.OK)
				{
					if (doCreateTempFile != null)
						doCreateTempFile();

					if(File.Exists(saveDialog.FileName))
						File.Delete(saveDialog.FileName);
					File.Move(sourcefile, saveDialog.FileName);
				}
			}
			
			if (File.Exists(sourcefile))
				File.Delete(sourcefile);
		}
	}
}

// Stand-in for a GPS device's serial line: a pseudo-terminal whose slave end the library opens as its COM port.
using System;
using System.Runtime.InteropServices;

namespace GpsDevice
{
	/// <summary>
	/// A pseudo-terminal (libc posix_openpt) in raw mode; the device reads and writes its master end.
	/// </summary>
	internal class PseudoTerminal
	{
		#region libc
		private const int O_RDWR = 2;
		private const int O_NOCTTY = 0x100;
		private const int FIONREAD = 0x541B;
		private const int TCIFLUSH = 0;

		[DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
		[DllImport("libc", SetLastError = true)] private static extern int grantpt(int fd);
		[DllImport("libc", SetLastError = true)] private static extern int unlockpt(int fd);
		[DllImport("libc")] private static extern IntPtr ptsname(int fd);
		[DllImport("libc", SetLastError = true)] private static extern int open(string path, int flags);
		[DllImport("libc", SetLastError = true)] private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
		[DllImport("libc", SetLastError = true)] private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
		[DllImport("libc", SetLastError = true)] private static extern int tcgetattr(int fd, byte[] termios);
		[DllImport("libc", SetLastError = true)] private static extern int tcsetattr(int fd, int action, byte[] termios);
		[DllImport("libc")] private static extern void cfmakeraw(byte[] termios);
		[DllImport("libc", SetLastError = true)] private static extern int tcflush(int fd, int queue);
		[DllImport("libc", SetLastError = true)] private static extern int ioctl(int fd, int request, out int value);
		#endregion

		private int mMaster;
		private int mSlave;
		private string mSlavePath;
		private object mWriteLock = new object();

		/// <summary>
		/// Opens the master end and keeps the slave end open in raw mode (no echo, no CR/LF or control
		/// character handling), so that what the library opens is a plain 8-bit line.
		/// </summary>
		public PseudoTerminal()
		{
			mMaster = posix_openpt(O_RDWR | O_NOCTTY);
			if (mMaster < 0 || grantpt(mMaster) != 0 || unlockpt(mMaster) != 0)
			{
				throw new InvalidOperationException("No pseudo-terminal could be opened (errno " + Marshal.GetLastWin32Error() + ").");
			}
			mSlavePath = Marshal.PtrToStringAnsi(ptsname(mMaster));
			mSlave = open(mSlavePath, O_RDWR | O_NOCTTY);
			byte[] termios = new byte[256];
			if (mSlave < 0 || tcgetattr(mSlave, termios) != 0)
			{
				throw new InvalidOperationException("The pseudo-terminal " + mSlavePath + " could not be set up.");
			}
			cfmakeraw(termios);
			// No baud rate is set or kept to. The pseudo-terminal passes bytes at once, unlike a
			// serial port, which paces them at its line speed.
			tcsetattr(mSlave, 0, termios);
		}

		/// <summary>The device path the library opens, e.g. /dev/pts/3.</summary>
		public string SlavePath
		{
			get { return mSlavePath; }
		}

		/// <summary>Blocks until the library writes; returns the number of bytes read.</summary>
		public int Read(byte[] buffer)
		{
			while (true)
			{
				long count = (long)read(mMaster, buffer, (IntPtr)buffer.Length);
				if (count >= 0)
				{
					return (int)count;
				}
				if (Marshal.GetLastWin32Error() != 4)
				{
					// anything but EINTR: wait a moment before reading again
					System.Threading.Thread.Sleep(100);
				}
			}
		}

		/// <summary>Writes all of data to the line.</summary>
		public void Write(byte[] data)
		{
			lock (mWriteLock)
			{
				int done = 0;
				while (done < data.Length)
				{
					byte[] rest = new byte[data.Length - done];
					Array.Copy(data, done, rest, 0, rest.Length);
					long count = (long)write(mMaster, rest, (IntPtr)rest.Length);
					if (count < 0)
					{
						throw new InvalidOperationException("Write to the pseudo-terminal failed (errno " + Marshal.GetLastWin32Error() + ").");
					}
					done += (int)count;
				}
			}
		}

		/// <summary>
		/// Drops what lies unread on the line when nobody has read any of the given (last seconds') output,
		/// as a serial line loses what a device sends while no program listens.
		/// </summary>
		public void DropUnread(int lastWritten)
		{
			int pending;
			if (lastWritten > 0 && ioctl(mSlave, FIONREAD, out pending) == 0 && pending >= lastWritten)
			{
				tcflush(mSlave, TCIFLUSH);
			}
		}
	}
}

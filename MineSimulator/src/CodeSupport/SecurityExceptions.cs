/*
 * Exceptions for hardware key, key-to-installation binding, WMI and file access failures. Each
 * subclass sets a fixed user message in its constructor, a short Caption and an executeCommand
 * action, so a handler catching SecurityException can show Message under Caption and then call
 * executeCommand. In every subclass here that action ends the process with exit code 0.
 */
using System;

namespace CodeSupport
{
	/// <summary>
	/// Subclasses must supply executeCommand; they may override Caption, which otherwise returns a
	/// generic default.
	/// </summary>
	public abstract class SecurityException : System.Exception
	{
		/// <summary>
		/// Each override below calls Environment.Exit(0), so code after this call does not run.
		/// </summary>
		public abstract void executeCommand();
		
		public SecurityException(string e) : base(e) { }

		public virtual string Caption
		{
			get { return "Default Caption!"; }
		}
	}

	public class KeyNotFoundException : SecurityException
	{
		public KeyNotFoundException() : base("The program could not find the required hardwarekey.") { }
		public override void executeCommand()
		{
			System.Environment.Exit(0);
		}

		public override string Caption
		{
			get { return "Key not found!"; }
		}

	}

	public class HardwareKeyException : SecurityException
	{
		/// <summary>
		/// The error text is appended directly after the colon with no space, so callers control
		/// the separator.
		/// </summary>
		public HardwareKeyException(string error) : base("The program encountered problems with the hardwarekey:" + error) { }
		public override void executeCommand()
		{
			System.Environment.Exit(0);
		}
		public override string Caption
		{
			get { return "Hardware Key-problem"; }
		}
	}

	public class InvalidKeyModeException : SecurityException
	{
		public InvalidKeyModeException() : base("The key is in an invalid state!") { }
		public override void executeCommand()
		{
            System.Environment.Exit(0);
		}
		public override string Caption
		{
			get { return "Invalid Keymode!"; }
		}

	}
	
	public class WMIException : SecurityException
	{
		public WMIException() : base("Failed to get WMI info.") { }
		public override void executeCommand()
		{
            System.Environment.Exit(0);
		}
		public override string Caption
		{
			get { return "WMI-problem"; }
		}

	}

	public class WrongComputerException : SecurityException
	{
		/// <summary>
		/// This is for a key already bound to another installation; BoundComputerException covers
		/// the reverse case.
		/// </summary>
		public WrongComputerException() : base("The key is already bound to another installation.")	{ }
		public override void executeCommand()
		{
            System.Environment.Exit(0);
		}
		public override string Caption
		{
			get { return "Key bound to another computer!"; }
		}

	}

	public class BoundComputerException : SecurityException
	{
		public BoundComputerException() : base("This installation is already bound to another key.") { }
		public override void executeCommand()
		{
            System.Environment.Exit(0);
		}
		public override string Caption
		{
			get { return "Computer bound to another key!"; }
		}

	}

	public class FileWritingException : SecurityException
	{
		public FileWritingException() : base("Could not write to file. Need write-permission!") { }
		public override void executeCommand()
		{
            System.Environment.Exit(0);
		}
		public override string Caption
		{
			get { return "Could not write to file!"; }
		}

	}

	public class FileReadingException : SecurityException
	{
		public FileReadingException() : base("Could not read file.") { }
		public override void executeCommand()
		{
            System.Environment.Exit(0);
		}
		public override string Caption
		{
			get { return "Could not read file!"; }
		}

	}
	public class MissingFileException : SecurityException
	{
		/// <summary>
		/// The CRLF in the message splits it over two lines when shown.
		/// </summary>
		public MissingFileException() : base("The installation is missing a file.\r\nPlease reinstall the program.") { }
		public override void executeCommand()
		{
            System.Environment.Exit(0);
		}
		public override string Caption
		{
			get { return "Missing file!"; }
		}

	}
	public class OldKeyVersionException : SecurityException
	{
		/// <summary>
		/// With arguments (3, "4.1") the message reads "...supports version 3 and below of the
		/// program." followed by a newline and "Current version is 4.1.". The current version is
		/// taken as a string and is never compared with the int.
		/// </summary>
		public OldKeyVersionException(int maximumSupportedVersion,string currentVersion) : base(string.Format("The key only supports version {0} and below of the program.\nCurrent version is {1}.", maximumSupportedVersion,currentVersion)) 
		{
		}
		public override void executeCommand()
		{
            System.Environment.Exit(0);
		}
		public override string Caption
		{
			get { return "Old key-version!"; }
		}

	}
	public class OverwriteInstallationException : SecurityException
	{
		/// <summary>
		/// This is for an unbound installation that this key tries to take over.
		/// </summary>
		public OverwriteInstallationException() : base("The installation must be bound in order to be overtaken by this key.") { }
		public override void executeCommand()
		{
            System.Environment.Exit(0);
		}
		public override string Caption
		{
			get { return "Installation not bound!"; }
		}

	}
}

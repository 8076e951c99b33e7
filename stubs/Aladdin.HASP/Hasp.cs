// Stand-in for the Aladdin HASP licence-key runtime: no key is attached and none can be, so every
// login answers HaspNotFound, no session is ever open, and session queries and memory reads fail.
namespace Aladdin.HASP
{
	/// <summary>
	/// Result of a key operation (values as the HASP runtime numbers them).
	/// </summary>
	public enum HaspStatus
	{
		StatusOk = 0,
		HaspNotFound = 7,
		InvalidHandle = 9,
	}

	/// <summary>
	/// A licensed feature of the key, by number.
	/// </summary>
	public struct HaspFeature
	{
		private HaspFeature(int featureId)
		{
			FeatureId = featureId;
		}

		public int FeatureId { get; }

		public static HaspFeature FromFeature(int feature)
		{
			return new HaspFeature(feature);
		}
	}

	/// <summary>
	/// A session with the key for one feature. Login never succeeds here.
	/// </summary>
	public class Hasp
	{
		public Hasp(HaspFeature feature)
		{
		}

		/// <summary>
		/// Looks for a key holding the feature; there is none.
		/// </summary>
		public HaspStatus Login(string vendorCode)
		{
			return HaspStatus.HaspNotFound;
		}

		public HaspStatus Logout()
		{
			return HaspStatus.InvalidHandle;
		}

		public bool IsLoggedIn()
		{
			return false;
		}

		/// <summary>
		/// Key and session details as XML; fails without a session and leaves info unchanged.
		/// </summary>
		public HaspStatus GetSessionInfo(string format, ref string info)
		{
			return HaspStatus.InvalidHandle;
		}

		/// <summary>
		/// A memory file of the key.
		/// </summary>
		public HaspFile GetFile(int fileId)
		{
			return new HaspFile();
		}
	}

	/// <summary>
	/// A memory file of the key; with no session open every read fails.
	/// </summary>
	public class HaspFile
	{
		internal HaspFile()
		{
		}

		public HaspStatus Read(byte[] buffer, int offset, int count)
		{
			return HaspStatus.InvalidHandle;
		}
	}
}

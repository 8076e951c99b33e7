using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Aladdin.HASP;

namespace CodeSupport
{
	/// <summary>
	/// Licence checks against the HASP key: a feature counts only while a session with the key is
	/// open for it.
	/// </summary>
	public static class CodeUtil
	{
		/// <summary>
		/// The vendor code of the key is not part of the sources.
		/// </summary>
		private const string VendorCode = "";

		private static Dictionary<int, Hasp> sessions = new Dictionary<int, Hasp>();

		/// <summary>
		/// Start-up check: the key must hold the simulation or the demo licence.
		/// </summary>
		/// <exception cref="KeyNotFoundException">No key holds either licence.</exception>
		public static void Login()
		{
			if (GetHaspObject((int)Feature.FeatureEnum.Simulation) == null && GetHaspObject((int)Feature.FeatureEnum.SimulationDemo) == null)
			{
				throw new KeyNotFoundException();
			}
		}

		/// <summary>
		/// The open session for the feature, logging in on first use; null when no key holds it.
		/// </summary>
		public static Hasp GetHaspObject(int feature)
		{
			lock (sessions)
			{
				Hasp hasp;
				if (!sessions.TryGetValue(feature, out hasp))
				{
					hasp = new Hasp(HaspFeature.FromFeature(feature));
					if (hasp.Login(VendorCode) != HaspStatus.StatusOk)
					{
						return null;
					}
					sessions.Add(feature, hasp);
				}
				return hasp;
			}
		}

		public static bool HasFeature(int feature)
		{
			return GetHaspObject(feature) != null;
		}

		public static bool HasFeature(Feature.FeatureEnum feature)
		{
			return HasFeature((int)feature);
		}

		/// <summary>
		/// The licences of the features with an open session, read from the key's session information.
		/// </summary>
		public static List<Feature> GetKeyFeatures()
		{
			List<Feature> features = new List<Feature>();
			lock (sessions)
			{
				foreach (Hasp hasp in sessions.Values)
				{
					string info = null;
					if (hasp.GetSessionInfo("<haspformat format=\"keyinfo\"/>", ref info) != HaspStatus.StatusOk || info == null)
					{
						continue;
					}
					foreach (XElement element in XDocument.Parse(info).Descendants("feature"))
					{
						Feature feature = new Feature();
						feature.FeatureID = (int?)element.Attribute("id") ?? 0;
						feature.HostName = (string)element.Element("hostname") ?? Environment.MachineName;
						feature.HaspID = (long?)element.Element("haspid") ?? 0;
						feature.ExpDate = DateTime.MaxValue;
						switch ((string)element.Element("license_type"))
						{
							case "perpetual":
								feature.LicenseType = Feature.LicenseTypeEnum.Perpetual;
								break;
							case "expiration":
								feature.LicenseType = Feature.LicenseTypeEnum.Expiration;
								feature.ExpDate = DateTimeOffset.FromUnixTimeSeconds((long?)element.Element("exp_date") ?? 0).UtcDateTime;
								break;
							case "trial":
								feature.LicenseType = Feature.LicenseTypeEnum.Trial;
								feature.ExpDate = DateTime.MinValue;
								break;
						}
						feature.Concurrency = (int?)element.Element("concurrency") ?? -1;
						features.Add(feature);
					}
				}
			}
			return features;
		}

		public static void Logout()
		{
			lock (sessions)
			{
				foreach (Hasp hasp in sessions.Values)
				{
					hasp.Logout();
				}
				sessions.Clear();
			}
		}
	}
}

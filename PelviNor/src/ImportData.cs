/*
 * Holds the settings for one import job and the helpers that turn layer names into Guids and back.
 * ImportData carries the chosen format, input files, unit scale, rock-type and density choices and
 * a LayerList of ImportOption entries; its static methods give a display name, a description and a
 * file-dialog filter for each format. The FindID overloads give each new name a Guid on first
 * sight and reuse it afterwards, so one shared dictionary builds the layer table. Invert, ToArray
 * and ToList reshape that table, and Update and IsEnabled copy a bool array onto the options and
 * test them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyvoLia.Baseclasses;

namespace PelviNor
{
	public class ImportData
	{
		public enum Format
		{
			AutoCADdxf,
			Mine24d,
			DeswikCADxml,
			StaticStructure,
			BlockModel,
			DotPlot
		};

		/// <summary>
		/// Length of one foot in metres, on the same scale as UnitMeter = 1, which is also the
		/// default of UnitLength.
		/// </summary>
		public const float UnitFoot = .3048f;
		public const float UnitMeter = 1;

		public bool MergeSections = false;
		public Format DataType;
		public int StepCount = 0;
		public string[] FileNames;
		public bool ReadDependencies = false;
		public float UnitLength = 1;

		public string DependenciesFile;
		public string TasksFile;
		public string ISOptionsFile;

		public Dictionary<string, List<string>> RockTypeOptions;
		public string SelectedRockTypePropertyName;
		public int SpecifiedOreIndex;
		public int SpecifiedWasteIndex;
		public string SelectedDensityPropertyName;
		public ImportOption[] LayerList;

		public bool IsCurrentLayoutEmpty { get; private set; }
		public bool SectionByLayer;
		public bool RemoveDuplicatePoints = false;
		public bool AutoAttach = false;

		public ImportData(Format type, bool isLayoutEmpty)
		{
			DataType = type;
			IsCurrentLayoutEmpty = isLayoutEmpty;
		}

		public static string NameOf(Format format)
		{
			switch (format)
			{
				case Format.AutoCADdxf: return "AutoCAD (dxf)";
				case Format.Mine24d: return "Mine2-4D (m4d)";
				case Format.DeswikCADxml: return "Deswik.CAD (xml)";
				case Format.StaticStructure: return "Static structure (dxf)";
				case Format.BlockModel: return "Block model (xml)";
				case Format.DotPlot: return "Dot plot (xls)";
				// Any value outside the enum, such as a cast integer, lands here; the two methods
				// below do the same.
				default: return "Not supported!";
			}
		}

		public static string DescriptionOf(Format format)
		{
			switch (format)
			{
				case Format.AutoCADdxf: return "Reads a centreline model from a dxf-file. No dependencies nor any properties are read - only the centrelines.";
				case Format.DeswikCADxml: return "Reads a centreline model from an xml-file, with section properties and task dependencies added.";
				case Format.Mine24d: return "Reads a centreline model from an m4d-file, with section properties and task dependencies added.";
				case Format.StaticStructure: return "Reads an object model from a dxf-file. This object model is inserted into the drawing model as a static structure.";
				case Format.BlockModel: return "Reads an object model from a Deswik.CAD xml-file. This solid object block model is inserted into the drawing model.";
				case Format.DotPlot: return "Reads a list of coordinates from an excel xls(x)-file. This list is visualised as a static structure.";
				default: return "Not supported!";
			}
		}

		public static string FileFilterOf(Format format)
		{
			switch (format)
			{
				// The pattern puts display text and wildcard either side of a pipe, giving
				// "AutoCAD (*.dxf)|*.dxf", the filter form of the standard file dialogs.
				case Format.AutoCADdxf: return string.Format("{0} (*{1})|*{1}", "AutoCAD", ".dxf");
				case Format.Mine24d: return string.Format("{0} (*{1})|*{1}", "Mine2-4D", ".m4d");
				case Format.DeswikCADxml: return string.Format("{0} (*{1})|*{1}", "Deswik.CAD", ".xml");
				case Format.StaticStructure: return string.Format("{0} (*{1})|*{1}", "AutoCAD", ".dxf");
				case Format.BlockModel: return string.Format("{0} (*{1})|*{1}", "Deswik.CAD", ".xml");
				// Two extensions are joined by semicolons, giving "Excel
				// (*.xls;*.xlsx)|*.xls;*.xlsx".
				case Format.DotPlot: return string.Format("{0} (*{1};*{2})|*{1};*{2}", "Excel", ".xls", ".xlsx");
				default: return "Not supported!";
			}
		}
	}

	public class ImportOption
	{
		public Guid ID;
		public string Name;
		public bool Enabled;

		/// <summary>
		/// Always creates a fresh Guid, so two options built from the same name still get different
		/// IDs.
		/// </summary>
		private ImportOption(string name)
		{
			Name = name;
			ID = Guid.NewGuid();
			Enabled = true;
		}

		/// <summary>
		/// Keeps an ID that already exists, so an option built here matches a layer Guid assigned
		/// elsewhere.
		/// </summary>
		private ImportOption(string name, Guid id)
		{
			Name = name;
			ID = id;
			Enabled = true;
		}

		/// <summary>
		/// A null name is stored under "", so null and empty names share one Guid. The first call
		/// with "Walls" adds a new Guid, and later calls return that same Guid. With a null
		/// dictionary nothing is stored and Guid.Empty comes back.
		/// </summary>
		public static Guid FindID(Dictionary<string, Guid> dict, string name)
		{
			Guid id = Guid.Empty;

			if (name == null)
				name = "";

			if (dict != null)
				if (!dict.TryGetValue(name, out id))
				{
					id = Guid.NewGuid();
					dict.Add(name, id);
				};

			return id;
		}

		/// <summary>
		/// Works like the overload above, but stores a whole ImportOption, which starts enabled,
		/// and returns its ID.
		/// </summary>
		public static Guid FindID(Dictionary<string, ImportOption> dict, string name)
		{
			Guid id = Guid.Empty;

			if (name == null)
				name = "";

			if (dict != null)
			{
				ImportOption imp;

				if (dict.TryGetValue(name, out imp))
					id = imp.ID;
				else
				{
					imp = new ImportOption(name);
					id = imp.ID;
					dict.Add(name, imp);
				}
			}

			return id;
		}

		/// <summary>
		/// Returns null rather than an empty list for a null dictionary. Each entry starts from
		/// LayerInfo.Empty with only LayerName and ID set, in the dictionary's enumeration order.
		/// </summary>
		public static List<SyvoLia.Baseclasses.LayerInfo> ToList(Dictionary<string, Guid> layerDictionary)
		{
			List<SyvoLia.Baseclasses.LayerInfo> list = null;

			if (layerDictionary != null)
			{
				int dictionaryCount = layerDictionary.Count;
				list = new List<SyvoLia.Baseclasses.LayerInfo>(dictionaryCount);

				for (int i = 0; i < dictionaryCount; i++)
				{
					var item = layerDictionary.ElementAt(i);
					var value = SyvoLia.Baseclasses.LayerInfo.Empty;

					value.LayerName = item.Key;
					value.ID = item.Value;

					list.Add(value);
				}
			}

			return list;
		}

		/// <summary>
		/// The result keeps the length and order of valueArray, and keys missing from the
		/// dictionary become "Undefined".
		/// </summary>
		public static string[] Convert(Dictionary<int, ImportOption> layerDictionary, List<int> valueArray)
		{
			int valueCount = valueArray.Count;
			string[] nameArray = new string[valueCount];

			for (int i = 0; i < valueCount; i++)
			{
				int value = valueArray[i];
				ImportOption option;

				if (layerDictionary.TryGetValue(value, out option))
					nameArray[i] = option.Name;
				else
					nameArray[i] = "Undefined";
			}

			return nameArray;
		}

		public static ImportOption[] ToArray(Dictionary<Guid, ImportOption> layerDictionary, List<Guid> valueArray)
		{
			int valueCount = valueArray.Count;
			ImportOption[] nameArray = new ImportOption[valueCount];

			for (int i = 0; i < valueCount; i++)
			{
				Guid value = valueArray[i];
				ImportOption option;

				if (layerDictionary.TryGetValue(value, out option))
					nameArray[i] = option;
				else
					nameArray[i] = new ImportOption("Undefined", value);
			}

			return nameArray;
		}

		/// <summary>
		/// Collects each distinct LayerID in order of first appearance: graphs on layers A, B, A
		/// give [A, B]. Every element must be a Graph, or the cast throws.
		/// </summary>
		public static ImportOption[] ToArray(Dictionary<Guid, ImportOption> layerDictionary, System.Collections.ArrayList graphList)
		{
			int graphCount = graphList.Count;
			List<Guid> valueArray = new List<Guid>(graphCount);

			for (int i = 0; i < graphList.Count; i++)
			{
				SyvoLia.Baseclasses.Graph g = (SyvoLia.Baseclasses.Graph)graphList[i];

				if (!valueArray.Contains(g.LayerID))
					valueArray.Add(g.LayerID);
			}

			return ToArray(layerDictionary, valueArray);
		}

		/// <summary>
		/// Add throws if two names map to the same Guid. That does not happen while FindID alone
		/// filled the dictionary.
		/// </summary>
		public static Dictionary<Guid, ImportOption> Invert(Dictionary<string, Guid> layerDictionary)
		{
			int dictionaryCount = layerDictionary.Count;
			Dictionary<Guid, ImportOption> result = new Dictionary<Guid, ImportOption>(dictionaryCount);

			for (int i = 0; i < dictionaryCount; i++)
			{
				var item = layerDictionary.ElementAt(i);
				ImportOption value = new ImportOption(item.Key, item.Value);
				result.Add(item.Value, value);
			}

			return result;
		}

		/// <summary>
		/// Loops over the length of fresh, so fresh must not be longer than outdated. Any extra
		/// entries in outdated keep their old state.
		/// </summary>
		public static void Update(ImportOption[] outdated, bool[] fresh)
		{
			int freshCount = fresh.Length;

			for (int i = 0; i < freshCount; i++)
				outdated[i].Enabled = fresh[i];
		}

		/// <summary>
		/// Returns true as soon as one option is enabled. An empty array gives false.
		/// </summary>
		public static bool IsEnabled(ImportOption[] list)
		{
			int length = list.Length;

			for (int i = 0; i < length; i++)
				if (list[i].Enabled)
					return true;

			return false;
		}
	}
}

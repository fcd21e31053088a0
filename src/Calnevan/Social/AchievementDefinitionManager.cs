using UnityEngine;
using System.Collections.Generic;
using System.Xml;

using Calnevan.HitTower.Data;

namespace Calnevan.Social
{
	/// <summary>
	/// The achievements of each action key, read from the AchievementSettings resource on first use.
	/// An action key names what GameResultSubScene reports: "1" to "5" a game played at each
	/// difficulty, "6" to "10" the last score at each difficulty, "11" to "16" the taps on each colour.
	/// </summary>
	public static class AchievementDefinitionManager
	{
		private static Dictionary<string, List<string>> s_AchievementGroupTable;
		private static Dictionary<string, AchievementType> s_AchievementTypeTable;
		private static Dictionary<string, uint> s_NumberOfStepsTable;

		/// <summary>
		/// Each AchievementGroup child of the top-level AchievementList has an "actionKey" and an
		/// integer "type" attribute; each of its Achievement children an "id" and a "steps" attribute.
		/// </summary>
		private static void LoadAchievementDefinition()
		{
			s_AchievementGroupTable = new Dictionary<string, List<string>>();
			s_AchievementTypeTable = new Dictionary<string, AchievementType>();
			s_NumberOfStepsTable = new Dictionary<string, uint>();

			TextAsset xmlTextAsset = Resources.Load("Text/AchievementSettings") as TextAsset;
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml(xmlTextAsset.text);

			foreach (XmlNode groupNode in xmlDocument.SelectNodes("/AchievementList/AchievementGroup"))
			{
				List<string> achievementIDs = new List<string>();
				AchievementType type = (AchievementType) (int.Parse(groupNode.Attributes["type"].Value));
				foreach (XmlNode achievementNode in groupNode.SelectNodes("Achievement"))
				{
					string id = achievementNode.Attributes["id"].Value;
					achievementIDs.Add(id);
					s_AchievementTypeTable[id] = type;
					s_NumberOfStepsTable[id] = uint.Parse(achievementNode.Attributes["steps"].Value);
				}
				s_AchievementGroupTable[groupNode.Attributes["actionKey"].Value] = achievementIDs;
			}
		}

		/// <summary>
		/// An empty list for a key with no group.
		/// </summary>
		public static List<string> GetAchievementIDs(string actionKey)
		{
			if (s_AchievementGroupTable == null)
			{
				LoadAchievementDefinition();
			}
			List<string> achievementIDs;
			return s_AchievementGroupTable.TryGetValue(actionKey, out achievementIDs) ? achievementIDs : new List<string>();
		}

		public static AchievementType GetAchievementType(string achievementID)
		{
			if (s_AchievementTypeTable == null)
			{
				LoadAchievementDefinition();
			}
			AchievementType type;
			return s_AchievementTypeTable.TryGetValue(achievementID, out type) ? type : AchievementType.UNKNOWN;
		}

		/// <summary>
		/// 0 for an unknown achievement.
		/// </summary>
		public static uint GetNumberOfStepsToComplete(string achievementID)
		{
			if (s_NumberOfStepsTable == null)
			{
				LoadAchievementDefinition();
			}
			uint steps;
			return s_NumberOfStepsTable.TryGetValue(achievementID, out steps) ? steps : 0;
		}
	}
}

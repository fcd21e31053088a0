using UnityEngine;
using System.Collections.Generic;
using System.Xml;

using Calnevan.HitTower.Data;

namespace Calnevan.Social
{
	/// <summary>
	/// The leaderboard of each difficulty, read from the LeaderboardSettings resource.
	/// </summary>
	public static class LeaderboardDefinitionManager
	{
		private static Dictionary<Difficulty, string> s_LeaderboardDefinitionTable = new Dictionary<Difficulty, string>();

		/// <summary>
		/// Each child of the top-level LeaderboardList needs an integer "difficulty" attribute and an
		/// "id" attribute. A second load reads the file anew.
		/// </summary>
		public static void LoadLeaderboardDefinition()
		{
			TextAsset xmlTextAsset = Resources.Load("Text/LeaderboardSettings") as TextAsset;
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml(xmlTextAsset.text);

			s_LeaderboardDefinitionTable.Clear();
			foreach (XmlNode leaderboardNode in xmlDocument.SelectNodes("/LeaderboardList/*"))
			{
				Difficulty key = (Difficulty) (int.Parse(leaderboardNode.Attributes["difficulty"].Value));
				s_LeaderboardDefinitionTable[key] = leaderboardNode.Attributes["id"].Value;
			}
		}

		/// <summary>
		/// string.Empty for a difficulty that has no leaderboard.
		/// </summary>
		public static string GetLeaderboardID(Difficulty difficulty)
		{
			string id;
			return s_LeaderboardDefinitionTable.TryGetValue(difficulty, out id) ? id : string.Empty;
		}

		/// <summary>
		/// NONE for an unknown ID.
		/// </summary>
		public static Difficulty GetDifficultyFromID(string id)
		{
			foreach (KeyValuePair<Difficulty, string> pair in s_LeaderboardDefinitionTable)
			{
				if (pair.Value == id)
				{
					return pair.Key;
				}
			}
			return Difficulty.NONE;
		}
	}
}

/*
 * Keeps, per difficulty, whether lower or higher scores rank first; the rules are loaded from an
 * XML text resource into a static table that later score comparisons look up.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

using Calnevan.HitTower.Data;

namespace Calnevan.HitTower.Engine
{
    public static class ScoreRuleDefinitionManager
    {
        private static Dictionary<Difficulty, ScoreOrder> s_ScoreRuleDefinitionTable = new Dictionary<Difficulty, ScoreOrder>();

        public static void LoadScoreRuleDefinition()
        {
            TextAsset xmlTextAsset = Resources.Load("Text/ScoreRuleSettings") as TextAsset;
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the XML are not fetched.
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(xmlTextAsset.text);

            // Only a top-level ScoreRuleList element is read; each child needs integer difficulty
            // and scoreOrder attributes, and a missing one throws.
            foreach (XmlNode node in xmlDocument.ChildNodes)
            {
                if (node.Name == "ScoreRuleList")
                {
                    foreach (XmlNode scoreRuleNode in node.ChildNodes)
                    {
                        Difficulty key = (Difficulty) (int.Parse(scoreRuleNode.Attributes["difficulty"].Value));
                        ScoreOrder scoreOrder = (ScoreOrder) (int.Parse(scoreRuleNode.Attributes["scoreOrder"].Value));

                        // Add throws on a repeated difficulty, including when this method runs a
                        // second time, since the table is never cleared.
                        s_ScoreRuleDefinitionTable.Add(key, scoreOrder);
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns 1 when the first score ranks better and -1 when it does not, ties included; any
        /// order other than the two listed gives 0. Under ASCENDING, 12 beats 15.
        /// </summary>
        public static int IsFirstScoreBetter(float firstScore, float secondScore, ScoreOrder order)
        {
            int isBetter = 0;

            switch (order)
            {
                case ScoreOrder.ASCENDING:
                    isBetter = (firstScore < secondScore) ? 1 : -1;
                    break;
                
                case ScoreOrder.DESCENDING:
                    isBetter = (firstScore > secondScore) ? 1 : -1;
                    break;
            }

            return isBetter;
        }

        /// <summary>
        /// Gives UNKNOWN for a difficulty not in the table, including before the rules are loaded.
        /// </summary>
        public static ScoreOrder GetScoreOrder(Difficulty difficulty)
        {
            ScoreOrder order = ScoreOrder.UNKNOWN;

            if (s_ScoreRuleDefinitionTable.ContainsKey(difficulty))
            {
                order = s_ScoreRuleDefinitionTable[difficulty];
            }

            return order;
        }
    }
}

/*
 * Holds an achievement's fixed ID, its unlocked flag and its current step count.
 */
namespace Calnevan.Social
{
	public class Achievement
	{
		private string m_ID = string.Empty;
		/// <summary>
		/// New achievements start unlocked, and CurrentStep starts at 0.
		/// </summary>
		private bool m_IsUnlocked = true;
		private int m_CurrentStep;

		public Achievement(string id)
		{ 
			m_ID = id;
		}
		
		public string ID{ 
			get{return m_ID;} 
		}
		
		public bool IsUnlocked{ 
			get{return m_IsUnlocked;} 
			set{m_IsUnlocked = value;}
		}
		
		public int CurrentStep{ 
			get{return m_CurrentStep;} 
			set{m_CurrentStep = value;}
		}
	}
}

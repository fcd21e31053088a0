namespace Calnevan.Core
{
	/// <summary>
	/// One Unity scene of the game: its ID in the scene list and the Unity scene name.
	/// </summary>
	public class GameScene
	{
		private int m_ID;
		private string m_Name;

		public GameScene(int id, string name)
		{
			m_ID = id;
			m_Name = name;
		}

		public int ID{
			get{return m_ID;}
		}

		public string Name{
			get{return m_Name;}
		}
	}
}

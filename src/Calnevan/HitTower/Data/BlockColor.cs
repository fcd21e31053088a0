namespace Calnevan.HitTower.Data
{
	/// <summary>
	/// Block's color.
	/// </summary>
	public enum BlockColor
	{
		/// <summary>
		/// Values run from zero with no gaps, so they can be used as array indices.
		/// </summary>
		RED	= 0,
		BLUE = 1,
		YELLOW = 2,
		GREEN = 3,
		ORANGE = 4,
		PURPLE = 5,
		NR_OF_COLOR = 6
	}

}

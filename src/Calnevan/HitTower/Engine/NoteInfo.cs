/*
 * Pairs a note's pitch with the number of octaves it was shifted.
 */
using UnityEngine;

namespace Calnevan.HitTower.Engine
{
	internal struct NoteInfo
	{
		public float	Pitch;
		public int		NumberOfOctaveShifted;
	}
}

/*
 * Holds event-key string constants, each equal to its own name.
 */
namespace Calnevan.HitTower.Events
{
	public class EventKeys
	{
		public const string ON_DIE = "ON_DIE";
	}
}

/// <summary>
/// 场景表的模板
/// </summary>
public interface ISceneInfo
{
	/// <summary>
	/// Scene table keyed by integer ID, alongside the ID of the first scene.
	/// </summary>
	System.Collections.Generic.Dictionary<int, Calnevan.Core.GameScene> GetSceneList();
	int FirstSceneID {get;}
}

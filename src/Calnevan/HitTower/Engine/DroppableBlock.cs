/*
 * Drives one colored block in a stack. AssignProperties picks the block's sprites from its color,
 * and four play methods reuse the one TweenPosition cached in Start for the hit, drop, die and
 * timer-up moves. The hit tween always ends in OnBlockDie, which hides the block and raises
 * BlockDie. The die and timer-up tweens call whatever callback the caller passes. Start must run
 * before any play method, since it caches the tween and builds the hit callback.
 */
using UnityEngine;

using Calnevan.HitTower.Data;

namespace Calnevan.HitTower.Engine
{
	public class DroppableBlock : MonoBehaviour {
		public delegate void BlockDieHandler(DroppableBlock block);

		private BlockColor m_ColorType;

		private TweenPosition m_PositionTween;

		private static readonly Vector3 HIT_FROM_VECTOR = new Vector3(0, -80, 0);
		private static readonly Vector3 HIT_TO_VECTOR = new Vector3(900, -80, 0);
		private static readonly Vector3 DIE_TO_VECTOR = new Vector3(-4500, -80, 0);
		
		/// <summary>
		/// Built once in Start and reused by PlayHitPositionTween, so each hit attaches the same
		/// callback.
		/// </summary>
		private EventDelegate TweenFinished;

		public event BlockDieHandler BlockDie;

		public BlockColor ColorType
		{
			get {
				return m_ColorType;
			}
		}
		
		// Use this for initialization
		void Start () {
			m_PositionTween = gameObject.GetComponent<TweenPosition>();
			TweenFinished = new EventDelegate(OnBlockDie);
		}
		
		// Update is called once per frame
		void Update () {
		
		}

		private string GetColorName(BlockColor color)
		{
			string colorName = string.Empty;
			
			switch(color)
			{
				case BlockColor.RED : 
					colorName = "Red";
					break;
				case BlockColor.BLUE :
					colorName = "Blue";
					break;
				case BlockColor.YELLOW :
					colorName = "Yellow";
					break;
				case BlockColor.GREEN :
					colorName = "Green";
					break;
				case BlockColor.ORANGE :
					colorName = "Orange";
					break;
				case BlockColor.PURPLE :
					colorName = "Purple";
					break;
			}
			
			return colorName;
		}
		
		/// <summary>
		/// Maps a block color to a face sprite color that differs from the block's own; for example
		/// RED gives "chickfaceYellow". Colors not listed return an empty string.
		/// </summary>
		private string GetFaceColor(BlockColor color)
		{
			string colorName = string.Empty;
			
			switch(color)
			{
				case BlockColor.RED : 
					colorName = "Yellow";
					break;
				case BlockColor.BLUE :
					colorName = "Orange";
					break;
				case BlockColor.YELLOW :
					colorName = "Red";
					break;
				case BlockColor.GREEN :
					colorName = "Yellow";
					break;
				case BlockColor.ORANGE :
					colorName = "Blue";
					break;
				case BlockColor.PURPLE :
					colorName = "Orange";
					break;
			}
			
			return colorName;
		}

		public void AssignProperties(BlockColor color)
		{
			m_ColorType = color;
			string baseSpriteName = "Base_" + GetColorName(color);
			string faceSpriteName = "chickface" + GetFaceColor(color);
			
			// Only direct children named Eyes, Face or BaseColor are changed; any others are
			// skipped.
			foreach(Transform t in transform)
			{
				switch(t.name)
				{
					case "Eyes" :
						// Random.Range with int bounds excludes the upper one, so the eyes sprite
						// is one of eyes1 to eyes7.
						int index = Random.Range(1, 8);
						t.gameObject.GetComponent<UISprite>().spriteName = "eyes" + index;
						break;
					case "Face" :
						t.gameObject.GetComponent<UISprite>().spriteName = faceSpriteName;
						break;
					case "BaseColor" :
						t.gameObject.GetComponent<UISprite>().spriteName = baseSpriteName;
						break;
				}
			}
		}
		
		public void PlayHitPositionTween()
		{
			m_PositionTween.from = HIT_FROM_VECTOR;
			m_PositionTween.to = HIT_TO_VECTOR;
			m_PositionTween.style = UITweener.Style.Once;
			m_PositionTween.duration = 0.2F;
			
			m_PositionTween.onFinished.Clear();
			m_PositionTween.SetOnFinished(TweenFinished);
			
			m_PositionTween.ResetToBeginning();
			m_PositionTween.PlayForward();
		}
		
		public void PlayDropPositionTween(Vector3 targetPos)
		{
			m_PositionTween.from = transform.localPosition;
			m_PositionTween.to = targetPos;
			m_PositionTween.style = UITweener.Style.Once;
			m_PositionTween.duration = 0.1F;
			
			// Clearing matters here because a drop sets no callback of its own; without it, a
			// finish callback left by an earlier hit or die tween would fire when the drop ends.
			m_PositionTween.onFinished.Clear();
			m_PositionTween.ResetToBeginning();
			m_PositionTween.PlayForward();
		}

		public void PlayDiePositionTween(EventDelegate onFinish)
		{
			m_PositionTween.from = HIT_FROM_VECTOR;
			m_PositionTween.to = DIE_TO_VECTOR;
			m_PositionTween.style = UITweener.Style.Once;
			m_PositionTween.duration = 1F;
			
			m_PositionTween.onFinished.Clear();
			if(onFinish != null)
			{
				m_PositionTween.SetOnFinished(onFinish);
			}
			
			m_PositionTween.ResetToBeginning();
			m_PositionTween.PlayForward();
		}

		/// <summary>
		/// From and to are the same point, so the block stays still for one second and the tween
		/// serves only as a timer before onFinish.
		/// </summary>
		public void PlayTimerUpTween(EventDelegate onFinish)
		{
			m_PositionTween.from = HIT_FROM_VECTOR;
			m_PositionTween.to = HIT_FROM_VECTOR;
			m_PositionTween.style = UITweener.Style.Once;
			m_PositionTween.duration = 1F;
			
			m_PositionTween.onFinished.Clear();
			if(onFinish != null)
			{
				m_PositionTween.SetOnFinished(onFinish);
			}
			
			m_PositionTween.ResetToBeginning();
			m_PositionTween.PlayForward();
		}

		public void OnBlockDie()
		{
			// The block is deactivated before BlockDie is raised, so handlers see it already
			// inactive.
			gameObject.SetActive(false);
			BlockDie(this);
		}
	}
}

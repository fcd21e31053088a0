/*
 * Plays a click response for a chick: it restarts the chick's own position tween and, when a sound
 * prefab is set, spawns it as a child that fades out while drifting upward over 0.75 seconds.
 */
using UnityEngine;

namespace Calnevan.HitTower.Engine
{
	public class Chick : MonoBehaviour
	{
		private const float TWEEN_DURATION = 0.75F;

		public GameObject m_ChickSoundPrefab;
		
		private TweenPosition m_TweenPosition;

		// Use this for initialization
		void Start() 
		{
			m_TweenPosition = GetComponent<TweenPosition>();
		}

		public void OnChickClick()
		{
			m_TweenPosition.ResetToBeginning();
			m_TweenPosition.Play(true);

			if(m_ChickSoundPrefab != null)
			{
				GameObject newSound = NGUITools.AddChild(gameObject, m_ChickSoundPrefab);
				
				TweenAlpha ta = TweenAlpha.Begin(newSound, TWEEN_DURATION, 1);
				ta.from = 1;
				ta.to = 0;
				ta.Play(true);

				float startX = Random.Range(400F, 450F);
				float endX = startX + Random.Range(-50F, 50F);
				// The tilt follows the horizontal drift, 15 degrees for every 50 units, in the
				// opposite direction: startX 420 with endX 470 gives -15, and endX 395 gives +7.5.
				float rotateZ = -(endX - startX) / 50f * 15;
				
				TweenPosition tp = TweenPosition.Begin(newSound, TWEEN_DURATION, Vector3.zero);
				tp.from = new Vector3(startX, Random.Range(150F, 250F), 0);
				tp.to = new Vector3(endX, Random.Range(250F, 350F), 0);
				tp.Play(true);
				
				newSound.transform.Rotate(0, 0, rotateZ);
			}

		}
		
		private void OnTweenFinished()
		{
		}
	}
}

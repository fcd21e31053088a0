/*
 * Closes the rating popup by reversing its scale tween; choosing to rate also records that the
 * game was rated and opens the store page, while rating later leaves the flag unchanged.
 */
using UnityEngine;

namespace Calnevan.HitTower.Engine
{
    public class RateGamePopup : MonoBehaviour
    {

        public void OnRateGameClicked()
        {
            GameDataHolder.GetInstance().IsGameRated = true;
            gameObject.GetComponent<TweenScale>().PlayReverse();
            Application.OpenURL("market://details?id=com.calnevan.piyopiyostrike");
        }
        
        public void OnRateLaterClicked()
        {
            gameObject.GetComponent<TweenScale>().PlayReverse();
        }
    }
}

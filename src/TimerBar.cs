/*
 * Moves a timer bar's fill sprite and switches its colour tween. At or below y = -650 the tween
 * runs; above it the tween stops and the default orange colour is restored.
 */
using UnityEngine;
using Calnevan.Ui;

public class TimerBar : MonoBehaviour
{
    private const float COUNT_DOWN_HEIGHT = -650f;
    private static Color32 DEFAULT_COLOR = new Color32(248, 167, 37, 255);

    private GameObject m_BarFill;
    private UI2DSprite m_BarColor;
    private TweenColor m_ColorTween;

    void Start()
    {
        // Expects the child path "clip/bar" holding a UI2DSprite and a TweenColor.
        m_BarFill = transform.FindChild("clip").FindChild("bar").gameObject;
        m_BarColor = m_BarFill.GetComponent<UI2DSprite>();
        m_ColorTween = m_BarFill.GetComponent<TweenColor>();
    }

    public void SetBarPosition(Vector2 position)
    {
        m_BarFill.transform.localPosition = position;
        // Example: y = -700 enables the tween. A later y = -600 disables it and resets the colour,
        // since stopping the tween leaves its last colour on the sprite.
        if (position.y <= COUNT_DOWN_HEIGHT)
        {
            if (!m_ColorTween.enabled)
            {
                m_ColorTween.enabled = true;
            }
        }
        else if (m_ColorTween.enabled)
        {
            m_ColorTween.enabled = false;
            m_BarColor.color = DEFAULT_COLOR;
        }
    }
}

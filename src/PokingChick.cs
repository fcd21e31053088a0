/*
 * The chick that pecks the tower. It finds its head's position tween at start and replays it with
 * a hit sound on each correct tap. At the end of a game it plays a sound and shoves its rigidbody
 * with a random force, with different ranges for a wrong tap and a timeout.
 */
using UnityEngine;
public class PokingChick : MonoBehaviour
{
    TweenPosition m_MoveHeadTween = null;

    public AudioClip m_HitSound;
    public AudioClip m_DieSound;
    public AudioClip m_TimeOutSound;
    
    private void Start()
    {
        GameObject head = null;
        // Keeps the last child named "head"; with none, the GetComponent call below throws.
        foreach (Transform child in transform)
        {
            if (child.name.Equals("head"))
            {
                head = child.gameObject;
            }
        }

        m_MoveHeadTween = head.GetComponent<TweenPosition>();
    }
    
    public void PlayHeadTween()
    {
        if (m_HitSound != null)
        {
            NGUITools.PlaySound(m_HitSound);
        }
        
        // Reset first, so each hit restarts the peck from the beginning even while the previous
        // one is still playing.
        m_MoveHeadTween.ResetToBeginning();
        m_MoveHeadTween.PlayForward();
    }
    
    public void PlayDieTween()
    {
        NGUITools.PlaySound(m_DieSound);
        
        // All three ranges are negative, so a wrong tap always throws the chick in the same
        // general direction.
        float x = Random.Range(-200.0f, -20.0f);
        float y = Random.Range(-100.0f, -10.0f);
        float z = Random.Range(-150.0f, -50.0f);
        
        GetComponent<Rigidbody>().AddForce(new Vector3(x, y, z));
    }
    
    public void PlayTimerUpTween()
    {
        NGUITools.PlaySound(m_TimeOutSound);
        
        // A narrower sideways range around zero than the wrong-tap case, with y able to push up as
        // well as down.
        float x = Random.Range(-20.0f, 10.0f);
        float y = Random.Range(-100.0f, 50.0f);
        float z = Random.Range(-150.0f, -50.0f);
        
        GetComponent<Rigidbody>().AddForce(new Vector3(x, y, z));
    }
}

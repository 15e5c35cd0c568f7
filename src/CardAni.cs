/*
 * Animates a dealt card clone toward desPos and up to unit scale over aniTime, both with iTween's
 * easeInOutQuint curve, while also triggering its Animator.
 */
using System.Collections;
using UnityEngine;

public class CardAni : MonoBehaviour {
    public void StartAni(Vector3 desPos, float aniTime)
    {
        Hashtable hash = new Hashtable();
        hash.Add("time", aniTime);
        hash.Add("easeType", iTween.EaseType.easeInOutQuint);
        hash.Add("x", desPos.x);
        hash.Add("y", desPos.y);
        hash.Add("z", desPos.z);
        iTween.MoveTo(gameObject, hash);

        Hashtable hash_scale = new Hashtable();
        hash_scale.Add("scale", new Vector3(1, 1));
        hash_scale.Add("time", aniTime);
        hash_scale.Add("easeType", iTween.EaseType.easeInOutQuint);
        iTween.ScaleTo(gameObject, hash_scale);

        Animator anim = GetComponent<Animator>();
        anim.SetTrigger("Start");
        // Playback speed scales inversely with aniTime, so a 0.5 s deal plays the animator at
        // speed 2.
        anim.speed = 1 / aniTime;
    }
    /// <summary>
    /// Removes the clone; the card value itself lives in the hand, not in this object.
    /// </summary>
    public void OnFinish()
    {
        Destroy(gameObject);
    }
}

/*
 * Collects the coin on the first physics step its position is inside a fixed square around the
 * world origin: it adds 5 money, plays a sound and animation, then moves far up after 1.033
 * seconds.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

    public Animator myAnimator;
    RectVector myDestiny;
    /// <summary>
    /// Cleared by Initialize so a reused coin can be collected again.
    /// </summary>
    bool taken;

	public void Take()
    {
        Singleton<IngameManager>.GetInstance().AddMoney(5);
        Singleton<SwapAudio>.GetInstance().Play("Coin", false);
        myAnimator.Play("Taken");
        Invoke("Despawn", 1.033f);
    }
    public void Initialize()
    {
        taken = false;
    }
    void Despawn()
    {
        transform.position = Vector3.up * 50f;
    }
    void FixedUpdate()
    {
        if(myDestiny == null)
        {
            myDestiny = new RectVector(-0.25f, 0.25f, 0.25f ,-0.25f);
        }
        if(myDestiny.IsInside(transform.position) && !taken)
        {
            Take();
            taken = true;
        }
    }
}

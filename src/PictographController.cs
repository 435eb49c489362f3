/*
 * Sets the "Glow" and "Final Glow" bools on the Animators of this object's child runes. One method
 * moves the glow to a single selected rune. Others light every rune in turn through a coroutine,
 * clear them all, or run a fixed final sequence.
 */
using UnityEngine;
using System.Collections;

public class PictographController : MonoBehaviour
{
    public Animator selectedRuneAnim;

    public void ChangeSelectedRune(int idx)
    {
        selectedRuneAnim.SetBool("Glow", false);
        // idx is 1-based, so idx 1 selects child 0. selectedRuneAnim must already be assigned,
        // because its glow is switched off first.
        selectedRuneAnim = transform.GetChild(idx - 1).GetComponent<Animator>();
        selectedRuneAnim.SetBool("Glow", true);
    }
    public void StartRunesGlow()
    {
        StartCoroutine("GradualFlashBeginning");
    }

    public void EndRunesGlow()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<Animator>().SetBool("Glow", false);
        }
    }

    public void StartFinalRunesGlow()
    {
        StartCoroutine("FinalRunesGlowing");
    }

    /// <summary>
    /// Needs at least eight children, indices 0–7. It lights them in a fixed scattered order over
    /// 1.5 seconds in total.
    /// </summary>
    IEnumerator FinalRunesGlowing()
    {
            transform.GetChild(0).GetComponent<Animator>().SetBool("Final Glow", true);
        yield return new WaitForSeconds(0.15f);
            transform.GetChild(5).GetComponent<Animator>().SetBool("Final Glow", true);
        yield return new WaitForSeconds(0.05f);
            transform.GetChild(7).GetComponent<Animator>().SetBool("Final Glow", true);
        yield return new WaitForSeconds(0.2f);
            transform.GetChild(2).GetComponent<Animator>().SetBool("Final Glow", true);
        yield return new WaitForSeconds(0.1f);
            transform.GetChild(4).GetComponent<Animator>().SetBool("Final Glow", true);
        yield return new WaitForSeconds(0.5f);
            transform.GetChild(1).GetComponent<Animator>().SetBool("Final Glow", true);
        yield return new WaitForSeconds(0.2f);
            transform.GetChild(3).GetComponent<Animator>().SetBool("Final Glow", true);
        yield return new WaitForSeconds(0.3f);
            transform.GetChild(6).GetComponent<Animator>().SetBool("Final Glow", true);
    }

    IEnumerator GradualFlashBeginning()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<Animator>().SetBool("Glow", true);
            // Adds a pause before the last child. With eight children, child 6 lights, then 0.62
            // seconds pass before child 7 lights.
            if (i == transform.childCount - 2)
                yield return new WaitForSeconds(0.5f);
            yield return new WaitForSeconds(0.12f);
        }
    }
}

/*
 * A bomb grows to hex size over about 0.1 second and destroys the hex it lands on after removing
 * that hex's connection. It then enables its animator, plays its sound and destroys itself about
 * half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HexBomb : MonoBehaviour
{
    public const int bombScore = 10;
    public AudioClip boomAppear;
    private ConnectionManager connectionManager;
    private Animator hexBombAnimator;
    private AudioSource audioSource;
    private void Awake()
    {
        hexBombAnimator = GetComponent<Animator>();
        connectionManager = GameObject.Find("ConnectionManager").GetComponent<ConnectionManager>();
    }
    public void StartBoom(Transform existHex) // Destroys the hexagon existing at the bomb's place
    {
        // audioSource is assigned only here and Boom plays it later, so Boom must be started
        // through StartBoom.
        audioSource = GetComponent<AudioSource>();
        audioSource.PlayOneShot(boomAppear);
        StartCoroutine(Boom(existHex));
    }
    IEnumerator Boom(Transform existHex)
    {
        float t = 0;
        Vector3 startScale = transform.localScale;
        transform.GetComponent<SpriteRenderer>().sortingOrder = 1;
        while (t < 1)
        {
            t += 10f * Time.deltaTime;
            transform.localScale = Vector3.Lerp(startScale, Hex.hexScale, t);
            yield return null;
        }
        // Unity treats a destroyed object as false, so a hex that is already gone is skipped.
        if (existHex)
        {
            // remove connection
            connectionManager.RemoveConnection(existHex.gameObject.GetInstanceID());
            Destroy(existHex.gameObject);
        }
        hexBombAnimator.enabled = true;
        yield return new WaitForSeconds(0.35f);
        audioSource.Play();
        yield return new WaitForSeconds(0.15f);
        Destroy(this.gameObject);
    }
}
